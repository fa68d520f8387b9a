/*
 * Exposes as Shift the x and y change of its localPosition since the previous Update; Awake seeds
 * the last position, so an unmoved first frame gives zero.
 */
using UnityEngine;

namespace UIEditor.Node{
	[ExecuteInEditMode]
	public class ParallaxCore : MonoBehaviour
	{
		Vector3 lastPosition = Vector3.zero;

		Vector2 _shift = Vector2.zero;

		public Vector2 Shift{
			get{
				return _shift;
			}
		}

		void Awake()
		{
			lastPosition = this.transform.localPosition;
		}

		void Update()
		{
			_shift = (Vector2)(this.transform.localPosition - lastPosition);
			lastPosition = this.transform.localPosition;
		}
	}
}
