// Stand-in for the Unity engine (UnityEngine.Rect): plain value type, real maths.
using System;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }

        /// <summary>
        /// These are read-only here; in Unity, xMin, xMax, yMin and yMax can also be set, which
        /// moves that edge while the opposite edge stays put.
        /// </summary>
        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
        public Vector2 min { get { return new Vector2(xMin, yMin); } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } }
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

        // Left and bottom edges are inside, right and top edges are not; a negative size contains nothing.
        public bool Contains(Vector2 p)
        {
            return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        }

        public bool Equals(Rect o) { return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height); }
        public override bool Equals(object o) { return o is Rect r && Equals(r); }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
        public override string ToString()
        {
            return "(x:" + Fmt.F(x, "F2") + ", y:" + Fmt.F(y, "F2") + ", width:" + Fmt.F(width, "F2") + ", height:" + Fmt.F(height, "F2") + ")";
        }
    }
}
