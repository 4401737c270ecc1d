// Stand-in for UnityEngine.UI layout groups, ContentSizeFitter, LayoutRebuilder, Mask and CanvasScaler (Unity UI); written for this project, no Unity code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The layout components keep their settings (the project reads them to size its content); they move no child.
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public TextAnchor childAlignment = TextAnchor.UpperLeft;
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth = true;
        public bool childControlHeight = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public Corner startCorner = Corner.UpperLeft;
        public Axis startAxis = Axis.Horizontal;
        public Constraint constraint = Constraint.Flexible;
        public int constraintCount = 2;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;
    }

    public static class LayoutRebuilder
    {
        // Layout is not computed by the stand-in; a rebuild redraws the graphics under the rect.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            foreach (Graphic g in layoutRoot.GetComponentsInChildren<Graphic>()) g.SetVerticesDirty();
            CanvasUpdateRegistry.PerformUpdate();
        }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    // Children of a Mask are hit by UI raycasts only inside the mask's rect.
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;

        // Sets the canvas scale from the screen size as Unity does for ScaleWithScreenSize (log-space match).
        protected virtual void Update()
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null || !c.isRootCanvas) return;
            float s = scaleFactor;
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize)
            {
                float lw = Mathf.Log(Screen.width / referenceResolution.x, 2f), lh = Mathf.Log(Screen.height / referenceResolution.y, 2f);
                if (screenMatchMode == ScreenMatchMode.Expand) s = Mathf.Min(Screen.width / referenceResolution.x, Screen.height / referenceResolution.y);
                else if (screenMatchMode == ScreenMatchMode.Shrink) s = Mathf.Max(Screen.width / referenceResolution.x, Screen.height / referenceResolution.y);
                else s = Mathf.Pow(2f, Mathf.Lerp(lw, lh, matchWidthOrHeight));
            }
            if (c.scaleFactor != s) c.scaleFactor = s;
        }
    }
}
