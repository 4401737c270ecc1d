// Stand-in for UnityEngine.SphereCollider (Unity engine); written for this project, no Unity code.
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        float m_Radius = 0.5f;
        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
        public override Bounds bounds
        {
            get { float r = WorldRadius(); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 c = transform.TransformPoint(center);
            float r = WorldRadius();
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            hit.point = ray.GetPoint(t);
            hit.distance = t;
            hit.normal = (hit.point - c).normalized;
            hit.m_Collider = this;
            return true;
        }
    }
}
