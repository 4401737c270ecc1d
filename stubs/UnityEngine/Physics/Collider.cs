// Stand-in for UnityEngine.Collider (Unity engine); written for this project, no Unity code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        bool m_Enabled = true;

        public Collider() { s_All.Add(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Starts at 0 here, whereas Unity starts it at Physics.defaultContactOffset.
        /// </summary>
        public float contactOffset { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        /// <summary>
        /// Separate from sharedMaterial here; in Unity, reading material gives a per-collider copy
        /// of sharedMaterial.
        /// </summary>
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody { get { return m_GameObject != null ? m_GameObject.GetComponentInParent<Rigidbody>(true) : null; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // Ray in world space (direction normalized); returns the entry distance when the ray starts outside.
        internal virtual bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            if (!m_Enabled || m_GameObject == null || !m_GameObject.activeInHierarchy) { hitInfo = new RaycastHit(); return false; }
            return RaycastShape(ray, maxDistance, out hitInfo);
        }
        /// <summary>
        /// Both methods use the world bounds box, so the point can lie off a rotated box, sphere or
        /// mesh surface, unlike Unity's ClosestPoint, which follows the collider's own shape.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        // A box given in the local space of `t`: exact ray test for rotated and scaled boxes.
        internal bool RaycastLocalBox(Ray ray, float maxDistance, Vector3 center, Vector3 size, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 d = t.InverseTransformVector(ray.direction);
            Bounds b = new Bounds(center, size);
            float dist;
            if (!b.IntersectRay(new Ray(o, d), out dist)) return false;
            // Bounds.IntersectRay normalizes the direction: convert back to the world parameter.
            float scale = d.magnitude;
            if (scale <= 0f) return false;
            float tWorld = dist / scale;
            if (tWorld < 0f || tWorld > maxDistance) return false;
            Vector3 lp = o + d * tWorld;
            Vector3 ln = Vector3.zero;
            Vector3 rel = lp - center, ext = b.extents;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (ext[i] <= 0f) continue;
                float diff = Mathf.Abs(Mathf.Abs(rel[i]) - ext[i]);
                if (diff < best) { best = diff; ln = Vector3.zero; ln[i] = rel[i] >= 0f ? 1f : -1f; }
            }
            Vector3 s = t.lossyScale;
            Vector3 wn = t.rotation * new Vector3(s.x != 0f ? ln.x / s.x : ln.x, s.y != 0f ? ln.y / s.y : ln.y, s.z != 0f ? ln.z / s.z : ln.z);
            hit.point = ray.origin + ray.direction * tWorld;
            hit.distance = tWorld;
            hit.normal = wn.normalized;
            hit.m_Collider = this;
            return true;
        }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
            return b;
        }

    }
}
