/*
 * Draws a sprite background for a VisualNode that can cover or stretch to ViewManager.ScreenSize
 * and can tile through a material built on the "UIEditor/Tiling" shader. Tile count, offset and
 * rotation are pushed to the shader's _gNumTiles, _gOffset and _gRotate values. ApplyTiling
 * reapplies the screen scale, sets tile offsets, and centres the background whenever a screen mode
 * is active.
 */
using UnityEngine;
using UIEditor.Util;
using UIEditor.Core;

namespace UIEditor.Node
{
    [ExecuteInEditMode]
	[RequireComponent (typeof(SpriteRenderer))]
    public class Background : VisualNode
    {


        [SerializeField]
        private SpriteRenderer _spriteRenderer;

		[SerializeField]
		private bool _tiling = false;

		/// <summary>
		/// How the sprite is scaled against ViewManager.ScreenSize.
		/// </summary>
		[SerializeField]
		private FullScreenType currentScreenType = FullScreenType.None;

		/// <summary>
		/// Degrees; converted to radians when sent to the shader.
		/// </summary>
		[SerializeField]
		private float rotate = 0f;

	
		[SerializeField]
		private Material tilingMaterial;

		[SerializeField]
		private Vector2 _numTiles = new Vector2(1,1);

		[SerializeField]
		private Vector2 _tileOffset;

		[SerializeField]
		private Sprite _sprite;

		/// <summary>
		/// Creates the material only once, named after this object.
		/// </summary>
		void InitTilingMaterial ()
		{
			if (tilingMaterial == null) {
				Debug.Log("Init material background");
				tilingMaterial = new Material(Shader.Find("UIEditor/Tiling"));
				
				tilingMaterial.name = "background_"+this.name;
			}
		}

		/// <summary>
		/// Changing the sprite also creates the material if needed and reruns ApplyTiling, because
		/// scale and offsets depend on sprite size.
		/// </summary>
		public Sprite Sprite {
			set {
				_sprite = value;
				SpriteRenderer.sprite = _sprite;
				InitTilingMaterial ();
				this.ApplyTiling ();
			}
			
			get {
                return _sprite;
			}
		}

		public Material TilingMaterial {
			set {
				tilingMaterial = value;
			}
			
			// Reading the material creates it on demand.
			get {
				InitTilingMaterial ();
				return tilingMaterial;
			}
		}

        /// <summary>
        /// None resets the scale to 1 only when not tiling. For a 20x10 screen and a 4x4 sprite,
        /// Crop scales by max(5, 2.5) = 5 to cover the screen, and Stretch scales by (5, 2.5). Both
        /// modes need a sprite.
        /// </summary>
        public FullScreenType ScreenType
        {
            set
            {
				currentScreenType = value;


				if(currentScreenType == FullScreenType.None){
	                if (!Tiling)
	                {
						this.transform.localScale = new Vector3(1f,1f,1f);
	                }
				}
				else if(currentScreenType == FullScreenType.Crop){
					
					float scale = Mathf.Max(ViewManager.ScreenSize.x/this.SpriteRenderer.sprite.bounds.size.x,ViewManager.ScreenSize.y/this.SpriteRenderer.sprite.bounds.size.y);

					this.transform.localScale = new Vector3(scale,scale,1);

					
				}
				else if(currentScreenType == FullScreenType.Strech){
					this.transform.localScale = new Vector3(ViewManager.ScreenSize.x/this.SpriteRenderer.sprite.bounds.size.x,ViewManager.ScreenSize.y/this.SpriteRenderer.sprite.bounds.size.y,1);
				}        
            }
			
			get{
				return currentScreenType;
			}
        }
		/// <summary>
		/// Left empty so DPI scaling does not resize the background.
		/// </summary>
		public override void SetScaleDpi (float scale)
		{
		}

		public float Rotate {
			set {
				rotate = value;
				if (Tiling) {
					// For example, 90 degrees is sent as PI/2.
					TilingMaterial.SetFloat ("_gRotate", rotate * Mathf.PI / 180);
				}
			}
			
			get {
				return rotate;
			}
		}

		/// <summary>
		/// Offsets are computed from the position before it is recentred below. With x = 6, a
		/// sprite width of 4 and 3 tiles: 1.5 - 2 = -0.5, so the offset x is 0.5 - 1.5 + 0.5 =
		/// -0.5. Without tiling, the material is reset to one tile and a zero offset.
		/// </summary>
		public void ApplyTiling(){
            this.ScreenType = currentScreenType;

			if (Tiling) {

				
				if(currentScreenType == FullScreenType.Strech){
					
					var offsetX = this.transform.localPosition.x / SpriteRenderer.sprite.bounds.size.x;
					var offsetY = this.transform.localPosition.y / SpriteRenderer.sprite.bounds.size.y;
					
					offsetX -= Mathf.CeilToInt(offsetX);
					offsetY -= Mathf.CeilToInt(offsetY);
					
					
					TileOffset = new Vector2(0.5f - _numTiles.x/2 - offsetX,0.5f - _numTiles.y/2 - offsetY);
					
					
					Rotate = rotate;
				}
					
			}else{

				if(tilingMaterial != null){
					tilingMaterial.SetVector ("_gNumTiles", new Vector2 (1, 1));
					tilingMaterial.SetVector ("_gOffset", Vector2.zero);
				}
				
			}
			
            if(currentScreenType != FullScreenType.None){
                this.transform.localPosition = new Vector3 (0, 0, this.transform.localPosition.z);
                }
		}

		public bool Tiling {
			set {
				// Only ensures the material exists; ApplyTiling must run to apply the change.
				_tiling = value;
				InitTilingMaterial ();
			}
			
			get {
				return _tiling;
			}
		}

		protected SpriteRenderer SpriteRenderer {
			get {
				if (_spriteRenderer == null) { 
					_spriteRenderer = gameObject.GetComponent<SpriteRenderer> ();
				}
				return _spriteRenderer;
			}
			
		}

		/// <summary>
		/// Without a material the value is dropped and an error logged, so the material has to
		/// exist first.
		/// </summary>
		public Vector2 NumTiles {
			set {
				if (tilingMaterial != null) {
					_numTiles = value;
					tilingMaterial.SetVector ("_gNumTiles", _numTiles);
				}
				else{
					Debug.LogError("not init tilingMaterial");
				}
			}
			
			get {
				return _numTiles;
			}
		}

		public Vector2 TileOffset {
			set {
				// Without a material the value is dropped silently.
				if (tilingMaterial != null) {
					_tileOffset = value;
					tilingMaterial.SetVector ("_gOffset", _tileOffset);
				}
			}
			
			get {
				return _tileOffset;
			}
		}

		public enum FullScreenType{
			None,
			Crop,         
			Strech
		};

    }
}
