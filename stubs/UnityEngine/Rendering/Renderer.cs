// Stand-in for UnityEngine.Renderer (Unity engine); written for this project, no Unity code. Keeps its state, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        [System.NonSerialized] bool m_Instanced;
        [System.NonSerialized] internal bool m_Seen;
        bool m_Enabled = true, m_ReceiveShadows = true;
        int m_LightmapIndex = -1;
        Vector4 m_LightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Only the enabled flag and the object's active state decide this here; Unity reports
        /// whether any camera renders it.
        /// </summary>
        public bool isVisible { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
        public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }
        public Vector4 lightmapScaleOffset { get { return m_LightmapScaleOffset; } set { m_LightmapScaleOffset = value; } }
        public int realtimeLightmapIndex { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public Transform probeAnchor { get; set; }
        public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
        }
        // Like Unity: the first use of material/materials gives this renderer its own copies.
        void Instance()
        {
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                {
                    Material m = new Material(m_Materials[i]);
                    m.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = m;
                }
            m_Instanced = true;
        }
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                Instance();
                return m_Materials[0];
            }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = true; }
        }

        internal virtual Bounds LocalBounds()
        {
            MeshFilter f = m_GameObject.GetComponent<MeshFilter>();
            if (f != null && f.sharedMesh != null) return f.sharedMesh.bounds;
            return new Bounds(Vector3.zero, Vector3.one);
        }
        public Bounds bounds { get { Bounds b = LocalBounds(); return Collider.WorldBounds(transform, b.center, b.size); } }

        public void GetPropertyBlock(MaterialPropertyBlock properties) { if (properties != null) properties.CopyFrom(m_Block); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { m_Block = new MaterialPropertyBlock(); if (properties != null) m_Block.CopyFrom(properties); }
        MaterialPropertyBlock m_Block = new MaterialPropertyBlock();
    }
}
