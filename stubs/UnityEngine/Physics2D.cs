// Stand-in for the Unity engine's 2D colliders (Collider2D, BoxCollider2D): no physics; a box collider answers
// OverlapPoint with its box (size and offset times the transform's lossyScale, at the transform's position, rotation
// not applied). Until its size is set, a box fits its object's sprite, else it is 1 x 1.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2? sizeSet;

        public Vector2 size
        {
            get
            {
                if (sizeSet.HasValue) return sizeSet.Value;
                var sr = gameObject != null ? GetComponent<SpriteRenderer>() : null;
                if (sr != null && sr.sprite != null) { var s = sr.sprite.bounds.size; return new Vector2(s.x, s.y); }
                return new Vector2(1, 1);
            }
            set { sizeSet = value; }
        }

        public override Bounds bounds
        {
            get
            {
                var t = transform;
                Vector3 p = t != null ? t.position : Vector3.zero, s = t != null ? t.lossyScale : new Vector3(1, 1, 1);
                Vector2 o = offset, z = size;
                return new Bounds(new Vector3(p.x + o.x * s.x, p.y + o.y * s.y, p.z), new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), 0));
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            var b = bounds;
            Vector3 min = b.min, max = b.max;
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }
    }
}
