/*
 * Provides a base for board nodes. It caches the main camera in Awake, and Rect needs that camera
 * to convert between screen and world space. The first SpriteRenderer found on the object or its
 * children serves as the base sprite, and Color tints it. The ITouchable members return false,
 * empty bounds or nothing, so subclasses must override them to react to touches. Visibility and
 * Image act on the Renderer of this GameObject.
 */
using UnityEngine;
using UIEditor.Node;
using Util;

namespace Node
{
    class Base : MonoBehaviour, ITouchable
    {
        protected Camera cam;
        public bool visible;
        public bool merged;
        public int level;
        public GameObject Shine;
        public TextMesh textMesh;
        public TextMesh textMesh2;
        public SpriteRenderer Sprite;
		
        private SpriteRenderer _spriteBase;
        /// <summary>
        /// Searched once with GetComponentInChildren, which also checks this GameObject, and reused
        /// on later reads.
        /// </summary>
        public SpriteRenderer SpriteBase
        {
            get
            {
                if (_spriteBase != null) return _spriteBase;
                else return _spriteBase = gameObject.GetComponentInChildren<SpriteRenderer>();
            }
        }

        Rect? _rect;
		float _logicScale = 0.75f;
		float _viewScale = 1f;
		Color _color;
        public Rect Rect
        {
            get
            {
                // Computed from the sprite's world bounds on the first read and then kept; the
                // setter moves the transform but leaves this cached value untouched.
                if (!_rect.HasValue)
                {
                    var min = cam.WorldToScreenPoint(new Vector2(SpriteBase.bounds.min.x, SpriteBase.bounds.min.y));
                    var max = cam.WorldToScreenPoint(new Vector2(SpriteBase.bounds.max.x, SpriteBase.bounds.max.y));
                    _rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
                }
                return _rect.Value;
            }
            set
            {
                // Upside, from Util, reshapes the incoming rect before its corners are converted
                // to world space.
                value = value.Upside();

                var min = cam.ScreenToWorldPoint(new Vector2(value.x, value.y));
                var max = cam.ScreenToWorldPoint(new Vector2(value.x + value.width, value.y + value.height));
                // Half the corner difference added to max gives the midpoint, for example min
                // (0,0) and max (2,4) give size (-1,-2) and position (1,2); z is then fixed at 10.
                var size = (min - max) * .5f;
                var world = max + size;
                transform.position = new Vector3(world.x, world.y, 10);
            }
        }

        public float LogicScale
        {
			get
			{
				return _logicScale;
			}
			set
			{
				_logicScale = value;
			}
				
        }

        public float ViewScale
        {
            get
            {
                return _viewScale;
            }
			set
			{
				// Zero or negative values are ignored and the previous scale stays.
				if (value <= 0f)
				{
					return;
				}
				_viewScale = value;
				value = value < 1f ? (value - 1f) * 0.5f : value / 8f;
			}
        }

        public Vector2 LogicPos
        {
			get; set;
        }



        public bool Visibility
        {
            get
            {
                return GetComponent<Renderer>().enabled;
            }
			set
			{
				GetComponent<Renderer>().enabled = value;
			}
        }

        public Texture Image
        {
            get
            {
                return this.GetComponent<Renderer>().material.mainTexture;
            }
            set
            {
                GetComponent<Renderer>().material.mainTexture = value;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                // Only the base sprite's color changes; the cached _color is what the getter
                // returns.
                ApplyColor(_color);
            }
        }

        #region Node.ITouchable members

        public virtual Bounds GetTouchableBound()
        {
            return new Bounds();
        }

        public virtual bool IsPointInBound(Vector2 point)
        {
            return false;
        }

        public bool IsTouchable { get; set; }

        public virtual bool TouchBegan(Vector2 touchPoint)
        {
            return false;
        }

        public virtual bool TouchMove(Vector2 touchPoint)
        {
            return false;
        }

        public virtual void TouchEnd(Vector2 touchPoint)
        {
            
        }

        public virtual void TouchCancel(Vector2 touchPoint)
        {
            
        }

        public virtual bool OnTouch(TouchPhase touchPhase, int fingerId)
        {
            return false;
        }

        #endregion

        void ApplyColor(Color color)
        {
			SpriteBase.color = color;
        }
		
        /// <summary>
        /// Rect needs cam, so Rect cannot be used before Awake runs.
        /// </summary>
        void Awake()
        {
            cam = Camera.main;
        }
    }
}
