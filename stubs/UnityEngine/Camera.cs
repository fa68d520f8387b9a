// Stand-in for the Unity engine (Camera): nothing is rendered; an orthographic projection (rotation not applied)
// maps screen pixels to world points and back using the transform's position, orthographicSize, aspect and the
// viewport rect. Camera.main is the first enabled camera tagged "MainCamera" on an active object, else the first
// enabled camera.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float? aspectSet;

        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Orthographic is the default here, while a new Unity camera is perspective; the mapping
        /// below is orthographic either way and fieldOfView is never used.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>().Where(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy).ToArray();
                // Unity's Camera.main gives null when no enabled camera is tagged MainCamera, so
                // the fallback to any camera exists only in this stub.
                return all.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        public float aspect
        {
            get { var p = pixelRect; return aspectSet ?? (p.height > 0 ? p.width / p.height : 1f); }
            set { aspectSet = value; }
        }
        public void ResetAspect() { aspectSet = null; }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                var r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        Vector3 Position { get { return transform != null ? transform.position : Vector3.zero; } }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            var r = pixelRect;
            return new Vector3(r.width != 0 ? (p.x - r.x) / r.width : 0, r.height != 0 ? (p.y - r.y) / r.height : 0, p.z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            var r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = Position;
            return new Vector3(c.x + (v.x * 2 - 1) * orthographicSize * aspect, c.y + (v.y * 2 - 1) * orthographicSize, c.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var c = Position;
            float halfW = orthographicSize * aspect, halfH = orthographicSize;
            return new Vector3(halfW != 0 ? ((w.x - c.x) / halfW + 1) / 2 : 0.5f, halfH != 0 ? ((w.y - c.y) / halfH + 1) / 2 : 0.5f, w.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
    }
}
