// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, VertexHelper and the canvas rebuild queue (Unity UI); written for this project, no Unity code.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A graphic keeps its colour and raycast flag; SetVerticesDirty queues it, and the queue rebuilds it after
    // LateUpdate (or on Canvas.ForceUpdateCanvases): OnPopulateMesh fills a VertexHelper whose mesh goes to the CanvasRenderer.
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { CanvasRenderer r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); } }

        protected override void OnEnable() { base.OnEnable(); SetVerticesDirty(); }
        protected override void OnDisable() { CanvasUpdateRegistry.Unregister(this); base.OnDisable(); }

        public virtual void SetVerticesDirty() { CanvasUpdateRegistry.Register(this); }

        public virtual void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            Mesh mesh = new Mesh();
            vh.FillMesh(mesh);
            canvasRenderer.SetMesh(mesh);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Returns the rect unrounded even on a pixel-perfect canvas, where Unity snaps it to whole
        /// pixels.
        /// </summary>
        public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

        /// <summary>
        /// duration and ignoreTimeScale are ignored here, so the colour is set at once; Unity
        /// tweens it over duration.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            Color c = targetColor;
            if (!useAlpha) c.a = canvasRenderer.GetColor().a;
            canvasRenderer.SetColor(c);
        }
        /// <summary>
        /// Likewise sets the alpha at once, where Unity fades to it over duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }

        /// <summary>
        /// Neither ICanvasRaycastFilter components nor a CanvasGroup's blocksRaycasts are consulted
        /// here, while Unity's Graphic.Raycast lets them reject the hit.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return isActiveAndEnabled && RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    // Rebuilds the graphics that were made dirty.
    internal static class CanvasUpdateRegistry
    {
        static readonly List<Graphic> s_Dirty = new List<Graphic>();
        internal static void Register(Graphic g) { if (!s_Dirty.Contains(g)) s_Dirty.Add(g); }
        internal static void Unregister(Graphic g) { s_Dirty.Remove(g); }
        internal static void PerformUpdate()
        {
            Graphic[] dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (Graphic g in dirty)
            {
                if (g == null || !g.IsActive()) continue;
                try { g.Rebuild(); }
                catch (System.Exception e) { Debug.LogException(e, g); }
            }
        }
    }

    public class VertexHelper : System.IDisposable
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        readonly List<Color32> m_Colors = new List<Color32>();
        readonly List<Vector2> m_Uv0 = new List<Vector2>();
        readonly List<Vector3> m_Normals = new List<Vector3>();
        readonly List<Vector4> m_Tangents = new List<Vector4>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Positions.Count; } }

        public void Clear()
        {
            m_Positions.Clear(); m_Colors.Clear(); m_Uv0.Clear(); m_Normals.Clear(); m_Tangents.Clear(); m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0.Add(uv0);
            m_Normals.Add(Vector3.back);
            m_Tangents.Add(new Vector4(1f, 0f, 0f, -1f));
        }
        public void AddVert(UIVertex v)
        {
            m_Positions.Add(v.position);
            m_Colors.Add(v.color);
            m_Uv0.Add(v.uv0);
            m_Normals.Add(v.normal);
            m_Tangents.Add(v.tangent);
        }
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void FillMesh(Mesh mesh)
        {
            if (m_Positions.Count >= 65000) throw new System.ArgumentException("Mesh can not have more than 65000 vertices");
            mesh.vertices = m_Positions.ToArray();
            mesh.colors32 = m_Colors.ToArray();
            mesh.uv = m_Uv0.ToArray();
            mesh.normals = m_Normals.ToArray();
            mesh.tangents = m_Tangents.ToArray();
            mesh.triangles = m_Indices.ToArray();
        }

        public void Dispose() { Clear(); }
    }
}
