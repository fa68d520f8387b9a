/*
 * Each frame moves this object in world space by the Sender's Shift, scaled per axis by Sensivity,
 * and does nothing without a Sender.
 */
using UnityEngine;

namespace UIEditor.Node{
	[ExecuteInEditMode]
	public class ParallaxObject : MonoBehaviour
	{
		[SerializeField]
		public ParallaxCore _sender = null;
		
		[SerializeField]
		public Vector2 _sensivity = Vector2.zero;

		public Vector2 Sensivity{
			get{
				return _sensivity;
			}
			set{
				_sensivity = value;
			}
		}

		public ParallaxCore Sender{
			get{
				return _sender;
			}
			set{
				_sender = value;
			}
		}

		// Update is called once per frame
		void Update ()
		{
			if(_sender == null)
				return;

			// Shift (4,2) with sensivity (0.5,0) moves it by 2 on x and 0 on y.
			this.transform.Translate(_sender.Shift.x * _sensivity.x, _sender.Shift.y * _sensivity.y, 0 , Space.World);
		}
	}
}
