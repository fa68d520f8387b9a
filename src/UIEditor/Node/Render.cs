/*
 * Renders what this object's camera sees into a texture and shows that texture on a quad mesh on
 * the same object. Awake runs Initialize, then Create fits the orthographic camera to Size,
 * replaces its render texture, and builds or reuses a material from the shader holding that
 * texture. CreateSprite then works out UVs and calls CreateMesh to build a centered quad. Setting
 * Size reruns Create. SetLayer walks a hierarchy, moving child objects onto a layer and setting
 * each Render camera's culling mask to that layer.
 */
using UnityEngine;
using UIEditor;

namespace UIEditor.Node
{
	[RequireComponent (typeof(MeshRenderer))]
	[RequireComponent (typeof(MeshFilter))]
	[RequireComponent (typeof(Camera))]
	public class Render : NodeContainer
	{
		[SerializeField]
		MeshRenderer meshRenderer;
		[SerializeField]
		Mesh _mesh;
		[SerializeField]
		Material _material;
		[SerializeField]
		Shader _shader;
		[SerializeField]
		Camera _camera;
		[SerializeField]
		Vector2 size = new Vector2 (128, 128);
		//-------------------------------------------------------------
		public Vector2 Size { get { return size; } set { size = value; Create(); } }
		public Shader Shader { 
			get { return _shader; } 
			set { _shader = value; } 
		}
		public Camera Camera { 
			get{ 
				if (_camera == null) _camera = gameObject.GetComponent<Camera>(); 
				return _camera; 
			} 
		}	
		//-------------------------------------------------------------
		void Awake ()
		{
			Initialize ();
			Create ();
		}

		//-------------------------------------------------------------
		public void Create ()
		{
			if (_camera == null)	_camera = gameObject.GetComponent<Camera>();
			// Orthographic size is half the view height, so the camera sees exactly size.y units
			// tall and, with the aspect, size.x units wide.
			_camera.orthographicSize = size.y/2;
			_camera.aspect = size.x/size.y;
				
			// The width aspect*size.y equals size.x, so the texture is size times Retina in
			// pixels. For example, 128x64 with Retina 2 gives 256x128. Depth 0 means no depth
			// buffer. Every call builds a new texture and releases the one before.
			if (_camera.targetTexture != null) _camera.targetTexture.Release ();
			_camera.targetTexture = new RenderTexture (Mathf.CeilToInt (_camera.aspect * size.y * UIEditor.ID.Setup.Retina),  
					Mathf.CeilToInt (size.y * UIEditor.ID.Setup.Retina), 0, RenderTextureFormat.ARGB32);
			_camera.targetTexture.name = name + "RTT";
			_camera.enabled = true;

			// The material is built once and then kept, so later calls only swap its texture.
			// Without a shader the method stops after the texture is made, and no mesh is built.
			if (_material == null) {
				if (_shader == null) {
					Debug.LogError ("Must be include shader in Render");
					return;
				}
				_material = new Material (_shader);
			}			
			_material.SetTexture ("_MainTex", _camera.targetTexture);
			_material.SetFloat ("_Opacity", 1);
			CreateSprite (ref _material);
		}
		
		//-------------------------------------------------------------
		void CreateSprite (ref Material mat)
		{
			// rect always starts empty, so the check below always replaces it with the full
			// texture, giving a UV scale of 1 and an offset of 0.
			Rect rect = new Rect (0, 0, 0, 0);
			Vector2 vMatSize = new Vector2 (1, 1);
			// Only a RenderTexture main texture sets the size; any other texture leaves it at 1x1.
			if (mat.mainTexture != null) {
				if (mat.mainTexture.GetType () == typeof(RenderTexture)) {
					RenderTexture rt = (RenderTexture)mat.mainTexture;
					vMatSize.x = rt.width;
					vMatSize.y = rt.height;
				}
			} else {
				Debug.LogError ("Matrial don't have mainTexture");
			}
			meshRenderer = (MeshRenderer)gameObject.GetComponent (typeof(MeshRenderer));
			meshRenderer.castShadows = false;
			meshRenderer.receiveShadows = false;
			gameObject.GetComponent<Renderer> ().material = mat;

			if (rect.width == 0 || rect.height == 0) {
				rect = new Rect (0, 0, vMatSize.x, vMatSize.y);
			}

			Vector2 vUvScale = new Vector2 (rect.width / vMatSize.x, rect.height / vMatSize.y); 
			Vector2 vUvOffset = new Vector2 (rect.x / vMatSize.x, rect.y / vMatSize.y);

			// UV order matches the vertex order in CreateMesh: bottom-left, top-left, top-right,
			// bottom-right, with V flipped from the rect's top-down y. With the full rect the UVs
			// are (0,0), (0,1), (1,1) and (1,0).
			Vector2[] uv = new Vector2[] {
				new Vector2 (vUvOffset.x, 1.0f - vUvOffset.y - vUvScale.y),
				new Vector2 (vUvOffset.x, 1.0f - vUvOffset.y),
				new Vector2 (vUvOffset.x + vUvScale.x, 1.0f - vUvOffset.y),
				new Vector2 (vUvOffset.x + vUvScale.x, 1.0f - vUvOffset.y - vUvScale.y)
			};					
			// Dividing by Retina turns texture pixels back into world units, so a 256x128 texture
			// at Retina 2 gives a 128x64 quad, matching Size. Center (0.5, 0.5) puts the pivot in
			// the middle.
			CreateMesh (new Vector2 (rect.width / UIEditor.ID.Setup.Retina, rect.height / UIEditor.ID.Setup.Retina), new Vector2 (0.5f, 0.5f), uv);			
		}
		//-------------------------------------------------------------
		protected virtual bool CreateMesh (Vector2 size, Vector2 center, Vector2[] uv)
		{	
			Vector3[] vertices = new Vector3[4] {		
				new Vector3 (0, 0, 0), new Vector3 (0, size.y, 0),
				new Vector3 (size.x, size.y, 0), new Vector3 (size.x, 0, 0)
			};
			// Subtracting center times size moves the pivot. For 128x64 with center 0.5, the
			// corners move from (0,0)..(128,64) to (-64,-32)..(64,32).
			Vector3 offset = Vector2.Scale (center, size);
			for (int i=0; i<vertices.Length; i++)
				vertices[i] = vertices[i] - offset;
			// Two triangles, 0-1-2 and 0-2-3, cover the quad.
			int[] triangles = new int[6] {	0, 1, 2,  0, 2, 3 };
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter> ();
			// Each call builds a new Mesh and sets it on the filter.
			_mesh = new Mesh { vertices = vertices, uv = uv, triangles = triangles };
			meshFilter.mesh = _mesh;
			return true;
		}	
		
		//-------------------------------------------------------------
		public static void SetLayer (GameObject go, int currLayer, int layer)
		{
			// A Render node gets currLayer on its own object, and its camera then renders one
			// layer: 8 when layer is 0, otherwise layer+1. For example, layer 8 gives the mask
			// 1<<9. Its children take that new layer, so nested Render nodes step on to the next
			// one. Children of a non-Render object keep the passed layer unchanged.
			Render render = go.GetComponent<Render> ();
			if (render != null) {
				go.layer = currLayer;
				if (layer == 0) {
					layer = 8;
				} else {
					layer += 1;
				}
				render.Camera.cullingMask = (1 << layer);
			}
			foreach (Transform child in go.transform) {
				child.gameObject.layer = layer;
				SetLayer (child.gameObject, layer, layer);
			}
		}	
		
		//-------------------------------------------------------------
		protected override void OnDrawGizmos ()
		{
			// Draws Size as a blue wire box at the object's x and y with z flattened to 0, only
			// while the node is visible.
			if (IsVisible) {
				Gizmos.color = Color.blue;
				Gizmos.DrawWireCube (new Vector3 (transform.position.x, transform.position.y, 0), size);
			}
		}		
	}
}
