// Stand-in for UnityEngine.Camera (Unity engine); written for this project, no Unity code.
// Projection from the transform (position, rotation), fieldOfView or orthographicSize and the screen size; renders nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye { Left = 0, Right = 1, Mono = 2 }

        static readonly List<Camera> s_All = new List<Camera>();
        float m_Fov = 60f, m_Near = 0.3f, m_Far = 1000f, m_OrthoSize = 5f, m_Aspect = -1f;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public Camera() { s_All.Add(this); }

        public float fieldOfView { get { return m_Fov; } set { m_Fov = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get { return m_OrthoSize; } set { m_OrthoSize = value; } }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture { get; set; }
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public DepthTextureMode depthTextureMode { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public int targetDisplay { get; set; }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect
        {
            get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Alive())
                    if (c.m_Enabled && c.m_GameObject.activeInHierarchy && c.m_GameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        /// <summary>
        /// This is always null in this stub; in Unity it gives the camera that is currently
        /// rendering.
        /// </summary>
        public static Camera current { get { return null; } }
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Camera c in Alive()) if (c.m_Enabled && c.m_GameObject.activeInHierarchy) list.Add(c);
                return list.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }
        static List<Camera> Alive()
        {
            s_All.RemoveAll(c => c.m_Destroyed);
            var list = new List<Camera>();
            foreach (Camera c in s_All) if (c.m_GameObject != null && !c.m_GameObject.m_IsAsset) list.Add(c);
            return list;
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(m_Fov, aspect, m_Near, m_Far);
                float h = m_OrthoSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, m_Near, m_Far);
            }
            // Assigned matrices are ignored here, so the getter always rebuilds from fieldOfView
            // or orthographicSize, aspect and the clip planes; Unity keeps an assigned matrix
            // until ResetProjectionMatrix is called.
            set { }
        }
        public void ResetProjectionMatrix() { }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (orthographic)
                return new Vector3(0.5f + 0.5f * l.x / (m_OrthoSize * aspect), 0.5f + 0.5f * l.y / m_OrthoSize, l.z);
            float th = Mathf.Tan(m_Fov * 0.5f * Mathf.Deg2Rad);
            float z = l.z != 0f ? l.z : 1e-7f;
            return new Vector3(0.5f + 0.5f * l.x / (z * th * aspect), 0.5f + 0.5f * l.y / (z * th), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float nx = (position.x - 0.5f) * 2f, ny = (position.y - 0.5f) * 2f, z = position.z;
            Vector3 l;
            if (orthographic) l = new Vector3(nx * m_OrthoSize * aspect, ny * m_OrthoSize, z);
            else
            {
                float th = Mathf.Tan(m_Fov * 0.5f * Mathf.Deg2Rad);
                l = new Vector3(nx * th * aspect * z, ny * th * z, z);
            }
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
            Vector3 dir = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>
        /// Render draws nothing here; Unity renders the camera's view into its target.
        /// </summary>
        public void Render() { }
        /// <summary>
        /// Copies only the fields below plus the transform's position and rotation; Unity copies
        /// all camera settings, so values such as renderingPath, depthTextureMode, allowHDR and
        /// eventMask are left as they were here.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            if (other == null) return;
            m_Fov = other.m_Fov; m_Near = other.m_Near; m_Far = other.m_Far; m_OrthoSize = other.m_OrthoSize; m_Aspect = other.m_Aspect; m_Rect = other.m_Rect;
            orthographic = other.orthographic; depth = other.depth; cullingMask = other.cullingMask; clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor; targetTexture = other.targetTexture;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }
}
