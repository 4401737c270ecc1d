// Stand-in for UnityEngine.MeshCollider (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    // Ray tests against the mesh's triangles when it has some, else against its bounds (or the renderer's bounds).
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Stored only; the ray test always uses the triangles, whereas Unity tests a convex
        /// collider against its hull.
        /// </summary>
        public bool convex { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh != null) return WorldBounds(transform, sharedMesh.bounds.center, sharedMesh.bounds.size);
                Renderer r = GetComponent<Renderer>();
                return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero);
            }
        }
        internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Mesh m = sharedMesh;
            // With no mesh this falls back to the renderer's bounds; in Unity a MeshCollider
            // without a mesh gives rays nothing to hit.
            if (m == null)
            {
                Renderer r = GetComponent<Renderer>();
                if (r == null) return false;
                float d;
                Bounds b = r.bounds;
                if (!b.IntersectRay(ray, out d) || d < 0f || d > maxDistance) return false;
                hit.point = ray.GetPoint(d); hit.distance = d; hit.normal = -ray.direction; hit.m_Collider = this;
                return true;
            }
            Vector3[] v = m.vertices;
            int[] tri = m.triangles;
            if (tri == null || tri.Length < 3 || v == null || v.Length == 0)
                return RaycastLocalBox(ray, maxDistance, m.bounds.center, m.bounds.size, out hit);
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), dir = t.InverseTransformVector(ray.direction);
            float best = float.MaxValue; int bestTri = -1; Vector3 bestN = Vector3.zero, bestBary = Vector3.zero;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], b = v[tri[i + 1]], c = v[tri[i + 2]];
                Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(dir, e2);
                float det = Vector3.Dot(e1, p);
                // Both signs of det are kept, so back faces are hit too; Unity skips them unless
                // Physics.queriesHitBackfaces is set.
                if (det > -1e-9f && det < 1e-9f) continue;
                float inv = 1f / det;
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(dir, q) * inv;
                if (w < 0f || u + w > 1f) continue;
                float tt = Vector3.Dot(e2, q) * inv;
                if (tt < 0f || tt >= best) continue;
                best = tt; bestTri = i / 3; bestN = Vector3.Cross(e1, e2); bestBary = new Vector3(1f - u - w, u, w);
            }
            if (bestTri < 0 || best > maxDistance) return false;
            hit.point = ray.GetPoint(best);
            hit.distance = best;
            Vector3 ls = t.lossyScale;
            hit.normal = (t.rotation * new Vector3(ls.x != 0f ? bestN.x / ls.x : bestN.x, ls.y != 0f ? bestN.y / ls.y : bestN.y, ls.z != 0f ? bestN.z / ls.z : bestN.z)).normalized;
            hit.barycentricCoordinate = bestBary;
            hit.triangleIndex = bestTri;
            hit.m_Collider = this;
            return true;
        }
    }
}
