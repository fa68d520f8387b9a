/*
 * A link coloured after its origin cell, whose Draw computes the four corners of a band from the
 * screen origin to a target point. Thickness is stored raw and read back through InWorld.
 */
using UnityEngine;
namespace Node {
	class Link : Base {
		private const float delta = 0.01f;
		private Cell _origin;
		private float _thickness = 12;

		public new Cell Origin { 
			get { return _origin;} 
			set {
				// A null origin is stored but keeps the previous colour.
				if (value != null) {
					Color = value.Color;
				}
				_origin = value;
			}
		}

		public new float Thickness { 
			get { return  Util.Extension.InWorld(_thickness);}
			set {_thickness = value; }
		}

		public void Draw(Vector2 to, Color end) {
			if(!Visibility) return;
			Vector2 from = Vector2.zero;
			float d = Vector2.Distance(from,to);
			// A zero-length link is nudged by delta so that normalising the direction cannot
			// divide by zero.
			if(d<=0.00001f){
				to = new Vector2 (to.x + delta, to.y + delta);
				d = Vector2.Distance(from, to);
			}

			float ratio = d/_thickness;

			from = (Vector2)cam.ScreenToWorldPoint (from);

			to = (Vector2)cam.ScreenToWorldPoint (to);


			float vx = to.x - from.x;
			float vy = to.y - from.y;
			float mod = Mathf.Sqrt (vx * vx + vy * vy);
			vx = vx / mod;
			vy = vy / mod;

			// Half the thickness is offset across the direction on each side, giving the band's
			// corners.
			float left_x = 0.5f * Thickness * vy;
			float left_y = 0.5f * Thickness * vx;


			Vector3[] _vertices = new Vector3[]{
				new Vector3 (to.x + left_x, to.y - left_y, 0),
				new Vector3 (from.x - left_x, from.y + left_y, 0),

				new Vector3 (to.x - left_x, to.y + left_y, 0),
				new Vector3 (from.x + left_x, from.y - left_y, 0),
			};

		}
	}
}
