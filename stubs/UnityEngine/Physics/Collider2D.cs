// Stand-in for UnityEngine.Collider2D (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(true); } }

        // Distance between the two colliders' bounds (x/y plane).
        public ColliderDistance2D Distance(Collider2D collider)
        {
            // Only the axis-aligned bounds are compared, and pointA and pointB are each box's
            // point nearest the other box's center, not the nearest points between the shapes that
            // Unity reports.
            var r = new ColliderDistance2D();
            if (collider == null) return r;
            Bounds a = bounds, b = collider.bounds;
            Vector2 pa = a.ClosestPoint(b.center), pb = b.ClosestPoint(a.center);
            float dx = Mathf.Max(a.min.x - b.max.x, b.min.x - a.max.x);
            float dy = Mathf.Max(a.min.y - b.max.y, b.min.y - a.max.y);
            float dist = (dx > 0f || dy > 0f) ? new Vector2(Mathf.Max(dx, 0f), Mathf.Max(dy, 0f)).magnitude : Mathf.Max(dx, dy);
            r.isValid = true;
            r.distance = dist;
            r.pointA = pa;
            r.pointB = pb;
            r.normal = (pb - pa).sqrMagnitude > 0f ? (pb - pa).normalized : Vector2.zero;
            return r;
        }
        public bool IsTouching(Collider2D collider) { return collider != null && bounds.Intersects(collider.bounds); }
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
    }
}
