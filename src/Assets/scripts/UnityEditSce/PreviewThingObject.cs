/*
 * Renders a chosen scene object through a preview camera loaded from a prefab. ToDisplay moves the
 * object and every descendant onto one layer, which is the only layer the camera draws. It then
 * merges the renderers' bounds into one box and places the camera above and in front of it, at a
 * distance scaled to the larger of the box's width and height. The camera rig is created on the
 * first call and reactivated on later ones. When the debug flag is set, CreateCube builds a
 * translucent box matching those bounds.
 */
using UnityEngine;
using DG.Tweening;

public class PreviewThingObject : MonoBehaviour
{
    private GameObject m_RTCameraRoot;//根据物品重新new相机
    private Camera m_RTCamera;//根据物品重新new相机
    GameObject m_ThingObject = null; // 当前待渲染物体
    Vector3 m_ThingCenter = Vector3.zero; //当前待渲染物体的世界坐标中心点
    Vector3 m_ThingSize = Vector3.zero; //当前待渲染物体在世界坐标中的实际尺寸(长宽高)
    GameObject m_DebugBoundBox = null; // 用于调试包围盒的物体
    /// <summary>
    /// Private and not serialized, so it keeps false unless code here sets it, and ToDisplay then
    /// skips the debug box.
    /// </summary>
    private bool m_ShowDebugBound = false; // 是否使用包围盒调试

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //预览模型步骤
    //翻轉界面物品，看到背面
    //求出模型的寬和高，
    public void ToDisplay(GameObject selectedObject)
    {
        if (m_RTCameraRoot == null)
        {
            // Instantiated only on the first call; later calls reuse the rig and only reactivate
            // it.
            m_RTCameraRoot = (GameObject)Instantiate(Resources.Load("Prefabs/PreviewCamera", typeof(GameObject)));
            m_RTCamera = m_RTCameraRoot.transform.Find("Camera").GetComponent<Camera>();
            // A mask with only the preview layer set, so the camera draws nothing but objects
            // moved onto that layer below.
            m_RTCamera.cullingMask = (1 << MyGlobal.Layer_RTShowThing);
            m_RTCamera.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
        }
        else {
            m_RTCameraRoot.SetActive(true);
        }
        if (selectedObject && m_RTCameraRoot && m_RTCamera)
        {
            m_ThingObject = selectedObject;
            // Passing true includes inactive descendants in the layer change; the renderer search
            // below has no such flag and skips inactive ones.
            foreach (Transform child in m_ThingObject.GetComponentsInChildren<Transform>(true))
                child.gameObject.layer = MyGlobal.Layer_RTShowThing;
            // 计算 待渲染物体的 可渲染子对象的中心位置
            Vector3 center = Vector3.zero;
            Renderer[] renderers = selectedObject.GetComponentsInChildren<Renderer>();
            // The average of the renderer centers seeds the bounds below, because a zero-size box
            // at Vector3.zero would make Encapsulate stretch the box out to the world origin. With
            // no active renderers the center stays at the origin and the size at zero.
            if (renderers.Length > 0)
            {
                foreach (Renderer render in renderers)
                {
                    center += render.bounds.center;
                }
                center /= renderers.Length;
            }
            // 计算 待渲染物体的 完整边界盒
            Bounds bound = new Bounds(center, Vector3.zero);
            //遍历给定物体的所有子对象，如果没有renderer组件的，不会做计算
            foreach (Renderer render in renderers)
            {
                bound.Encapsulate(render.bounds);
            }
            // 求出物体真实中心点(世界坐标)
            center = bound.center;
            m_ThingCenter = center;
            // 求出物体的尺寸(宽、高、长)
            m_ThingSize = bound.size;
            // 设置相机视口的位置
            Quaternion rotation = Quaternion.Euler(20, 180, 0);//绕x轴旋转20度
            // Example: a size of (2, 1, 3) gives 2; depth along z is ignored.
            var WPlusH = (m_ThingSize.x > m_ThingSize.y) ? m_ThingSize.x : m_ThingSize.y;//取物品宽和高大的那一个
            // rotation * forward is (0, -sin20°, -cos20°), so subtracting it puts the camera
            // raised and on the +z side of the object; with WPlusH = 2 the distance is 4.8, about
            // 1.64 up and 4.51 along z.
            Vector3 vRTCameraPos = center - (rotation * (Vector3.forward * (2.4f * WPlusH)));
              // The root gets the camera's x and z but the object's height, so LookAt only turns
              // it about the vertical axis; the camera child is then moved up to the raised point.
              m_RTCameraRoot.transform.position = new Vector3(vRTCameraPos.x, center.y, vRTCameraPos.z);
             m_RTCameraRoot.transform.LookAt(m_ThingCenter, Vector3.up);

             m_RTCamera.transform.position = vRTCameraPos;

            // 创建debug用包围盒
            if (m_ShowDebugBound)
            {
                // 删除已存在的物体
                GameObject oldBoundCube = GameObject.Find("RTCamera/rtBoundCube");
                if (oldBoundCube)
                {
                    Destroy(oldBoundCube);
                }
                // Bounds min and max are world coordinates, written straight into the mesh
                // vertices.
                m_DebugBoundBox = CreateCube("rtBoundCube", bound.min, bound.max);
                m_DebugBoundBox.transform.SetParent(m_RTCamera.gameObject.transform);
                m_DebugBoundBox.layer = MyGlobal.Layer_RTShowThing;

                // These settings switch the Standard shader to premultiplied-alpha transparency:
                // the color is added as is, the background is scaled by 1 - alpha, depth is not
                // written, and the box uses queue 3000, the transparent queue, so the object stays
                // visible through the 10% alpha box.
                Material boundMaterial = new Material(Shader.Find("Standard"));
                if (boundMaterial)
                {
                    boundMaterial.color = new Color(0.2f, 0.2f, 0.8f, 0.1f);
                    boundMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    boundMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    boundMaterial.SetInt("_ZWrite", 0);
                    boundMaterial.DisableKeyword("_ALPHATEST_ON");
                    boundMaterial.DisableKeyword("_ALPHABLEND_ON");
                    boundMaterial.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                    boundMaterial.renderQueue = 3000;
                    m_DebugBoundBox.GetComponent<Renderer>().material = boundMaterial;
                }
            }
        }
    }
    /// <summary>
    /// 根据物体的最小顶点和最大顶点，创建 Cube 包围盒
    /// </summary>
    /// <param name="name"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    static GameObject CreateCube(string name, Vector3 min, Vector3 max)
    {
        // Each of the six faces gets its own four corners, 24 vertices in all, and two triangles,
        // 36 indices in all.
        GameObject mesh = new GameObject(name);

        MeshFilter meshFilter = mesh.AddComponent<MeshFilter>();
        MeshRenderer render = mesh.AddComponent<MeshRenderer>();

        // 创建顶点
        Vector3[] vertices = new Vector3[24];
        int[] indexs = new int[36];

        // 下面
        vertices[0].Set(max.x, min.y, max.z);
        vertices[1].Set(min.x, min.y, max.z);
        vertices[2].Set(max.x, max.y, max.z);
        vertices[3].Set(min.x, max.y, max.z);
        // 上面
        vertices[4].Set(vertices[2].x, vertices[2].y, min.z);
        vertices[5].Set(vertices[3].x, vertices[3].y, min.z);
        vertices[6].Set(vertices[0].x, vertices[0].y, min.z);
        vertices[7].Set(vertices[1].x, vertices[1].y, min.z);
        // 前面
        vertices[8] = vertices[2];
        vertices[9] = vertices[3];
        vertices[10] = vertices[4];
        vertices[11] = vertices[5];
        // 后面
        vertices[12].Set(vertices[10].x, min.y, vertices[10].z);
        vertices[13].Set(vertices[11].x, min.y, vertices[11].z);
        vertices[14].Set(vertices[8].x, min.y, vertices[8].z);
        vertices[15].Set(vertices[9].x, min.y, vertices[9].z);
        // 右面
        vertices[16] = vertices[6];
        vertices[17] = vertices[0];
        vertices[18] = vertices[4];
        vertices[19] = vertices[2];
        // 左面
        vertices[20].Set(min.x, vertices[18].y, vertices[18].z);
        vertices[21].Set(min.x, vertices[19].y, vertices[19].z);
        vertices[22].Set(min.x, vertices[16].y, vertices[16].z);
        vertices[23].Set(min.x, vertices[17].y, vertices[17].z);

        int index = 0;
        // Each group of four becomes triangles (i, i+3, i+1) and (i, i+2, i+3), splitting the quad
        // along the diagonal from i to i+3; for i = 4 that gives 4,7,5 and 4,6,7.
        for (int i = 0; i < 24; i += 4)
        {
            indexs[index++] = i;
            indexs[index++] = i + 3;
            indexs[index++] = i + 1;
            indexs[index++] = i;
            indexs[index++] = i + 2;
            indexs[index++] = i + 3;
        }
        // Vertices are assigned first because Unity rejects triangle indices that point past the
        // current vertex count.
        meshFilter.mesh.vertices = vertices;
        meshFilter.mesh.triangles = indexs;

        return mesh;
    }
}
