// Stand-in for UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RenderMode (Unity UI); written for this project, no Unity code.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    // A root screen-space canvas drives its RectTransform to the screen (size / scaleFactor, centred, scaled), so
    // the world corners of its children are screen pixels; this is refreshed after LateUpdate and before UI raycasts.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        float m_ScaleFactor = 1f;
        public Camera worldCamera;
        public int sortingOrder;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; DriveRect(); } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value > 0f ? value : 1f; DriveRect(); } }
        public bool isRootCanvas { get { Transform p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }
        // the camera that sees this canvas for raycasts (null for an overlay canvas)
        internal Camera EventCamera { get { Canvas r = rootCanvas; return r.m_RenderMode == RenderMode.ScreenSpaceOverlay ? null : r.worldCamera; } }

        internal void DriveRect()
        {
            if (m_GameObject == null || !isRootCanvas) return;
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            if (m_RenderMode == RenderMode.WorldSpace || (m_RenderMode == RenderMode.ScreenSpaceCamera && worldCamera != null)) return;
            rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.zero; rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.rotation = Quaternion.identity;
            rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }

        // Lays out the root canvases and rebuilds the dirty graphics now (Unity does this before rendering).
        public static void ForceUpdateCanvases()
        {
            foreach (Canvas c in Object.FindObjectsOfType<Canvas>()) c.DriveRect();
            UI.CanvasUpdateRegistry.PerformUpdate();
        }
        internal static void SendWillRenderCanvases() { ForceUpdateCanvases(); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    // Keeps what the graphics hand it: colour, alpha and the mesh built by OnPopulateMesh.
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        Mesh m_Mesh;

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public void SetMesh(Mesh mesh) { m_Mesh = mesh; }
        public Mesh GetMesh() { return m_Mesh; }
    }
}
