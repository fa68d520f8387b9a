// Stand-in for the Unity engine's renderers (Renderer, SpriteRenderer, MeshRenderer, MeshFilter, Mesh, TextMesh,
// TextAnchor, TextAlignment): nothing is drawn, but `bounds` is honest: the sprite's, mesh's or text's size times
// the transform's lossyScale, at the transform's position (rotation is not applied). A TextMesh is as tall as
// lines x fontSize x characterSize / 10 and each character is 0.55 of that line height wide.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class Renderer : Component
    {
        bool enabledFlag = true;
        [NonSerialized] bool ownMaterial;
        Material shared;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// True whenever the renderer is enabled and active in the hierarchy; in Unity, isVisible
        /// is true only while some camera is rendering the renderer.
        /// </summary>
        public bool isVisible { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
        public Material sharedMaterial { get { return shared; } set { shared = value; ownMaterial = false; } }
        // As in Unity, reading `material` gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial || shared == null) { shared = shared != null ? new Material(shared) : new Material(Shader.Find("Standard")); ownMaterial = true; }
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }

        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                var t = transform;
                if (t == null) return local;
                Vector3 s = t.lossyScale, c = local.center, z = local.size;
                return new Bounds(t.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z),
                    new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), Math.Abs(z.z * s.z)));
            }
        }

        internal virtual Bounds LocalBounds()
        {
            var text = gameObject != null ? GetComponent<TextMesh>() : null;
            if (text != null) return text.LocalBounds();
            var filter = gameObject != null ? GetComponent<MeshFilter>() : null;
            if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
            return new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns sharedMesh itself and makes an empty mesh only when none is set; Unity's getter
        /// instead gives this filter its own copy of a shared mesh.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// The getters return the stored arrays, so editing an element edits the mesh; Unity's
        /// getters return copies that must be assigned back.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount { get { return vertices == null ? 0 : vertices.Length; } }
        public Bounds bounds
        {
            get
            {
                if (vertices == null || vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                var b = new Bounds(vertices[0], Vector3.zero);
                foreach (var v in vertices) b.Encapsulate(v);
                return b;
            }
        }
        /// <summary>
        /// Empty, because bounds here is worked out from vertices on each read; Unity keeps stored
        /// bounds that this call refreshes.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;

        internal Bounds LocalBounds()
        {
            if (string.IsNullOrEmpty(text) || fontSize <= 0) return new Bounds(Vector3.zero, Vector3.zero);
            var lines = text.Replace("\r", "").Split('\n');
            float line = fontSize * characterSize * 0.1f;
            float w = lines.Max(l => l.Length) * line * 0.55f;
            float h = line * (1 + (lines.Length - 1) * lineSpacing);
            int col = (int)anchor % 3, row = (int)anchor / 3;
            float cx = col == 0 ? w / 2 : col == 1 ? 0 : -w / 2;
            float cy = row == 0 ? -h / 2 : row == 1 ? 0 : h / 2;
            return new Bounds(new Vector3(cx, cy, 0), new Vector3(w, h, 0));
        }
    }
}
