/*
 * Runs an off-screen camera that renders previews for the save panels and writes PNG covers. A
 * lazily created instance survives scene loads and owns two render textures. A square texture
 * shows single items, which are moved onto the Layer_RTShowThing layer and orbited. A 16:9 texture
 * shows whole scenes by copying the main camera, which is then disabled. Restore undoes either
 * mode, and every display call runs it first, so only one preview is active at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 预览相机：保存素材、方案、户型的面板上用渲染纹理显示要保存的东西（素材只看 Layer_RTShowThing 层），并保存封面图片
/// </summary>
public class RTShowThing : MonoBehaviour
{
    private const int ThingTextureSize = 512;
    private const int CaseTextureWidth = 640;
    private const int CaseTextureHeight = 360;
    private const float TurnSpeed = 90f;    // 旋转预览的速度（度/秒）
    private const float NearScale = 0.8f;   // AdjustDistance(1)：相机距离为刚好看全时的倍数
    private const float FarScale = 2f;      // AdjustDistance(0)

    private static RTShowThing m_Instance;

    private Camera m_Camera;
    private RenderTexture m_ThingTexture;
    private RenderTexture m_CaseTexture;
    private List<GameObject> m_ShowObjs = new List<GameObject>();
    /// <summary>
    /// Parallel to m_ShowObjs: entry i holds the original layer of object i.
    /// </summary>
    private List<int> m_ShowLayers = new List<int>();
    private Camera m_HideCamera;    // 显示方案时屏蔽的当前相机
    private bool m_IsShowThing;
    private Vector3 m_Center;
    private float m_Radius = 1f;
    private float m_Distance = 0.5f;
    private float m_ViewAngle = 20f;
    private float m_TurnAngle;
    private int m_TurnDir;

    private static RTShowThing Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("RTShowThing");
                DontDestroyOnLoad(go);
                m_Instance = go.AddComponent<RTShowThing>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        m_ThingTexture = new RenderTexture(ThingTextureSize, ThingTextureSize, 24);
        m_CaseTexture = new RenderTexture(CaseTextureWidth, CaseTextureHeight, 24);
        m_Camera = gameObject.AddComponent<Camera>();
        m_Camera.enabled = false;
    }

    void Update()
    {
        if (m_IsShowThing && m_TurnDir != 0)
        {
            // Yaw grows by 90 degrees per second, positive when turning left.
            m_TurnAngle += m_TurnDir * TurnSpeed * Time.deltaTime;
            PlaceCamera();
        }
    }

    #region 显示
    public static void ToDisplay(GameObject go, bool hasPrintbox, Vector3 printboxPos)
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(go);
        ToDisplay(goList, hasPrintbox, printboxPos);
    }

    /// <summary>
    /// 显示素材：把它们移到预览层，相机围绕它们（大厅有 printbox 时围绕 printbox）
    /// </summary>
    public static void ToDisplay(List<GameObject> goList, bool hasPrintbox, Vector3 printboxPos)
    {
        RTShowThing show = Instance;
        show.Restore();

        Bounds bounds = new Bounds();
        bool hasBounds = false;
        for (int i = 0; i < goList.Count; i++)
        {
            if (goList[i] == null)
            {
                continue;
            }
            // Every descendant, inactive ones included, has its layer recorded before the move, so
            // Restore can put each back.
            foreach (Transform t in goList[i].GetComponentsInChildren<Transform>(true))
            {
                show.m_ShowObjs.Add(t.gameObject);
                show.m_ShowLayers.Add(t.gameObject.layer);
                t.gameObject.layer = MyGlobal.Layer_RTShowThing;
            }
            // Only active renderers add to the bounds. An object with none, when no bounds exist
            // yet, gets a unit box at its position.
            foreach (Renderer r in goList[i].GetComponentsInChildren<Renderer>())
            {
                if (hasBounds)
                {
                    bounds.Encapsulate(r.bounds);
                }
                else
                {
                    bounds = r.bounds;
                    hasBounds = true;
                }
            }
            if (!hasBounds)
            {
                bounds = new Bounds(goList[i].transform.position, Vector3.one);
                hasBounds = true;
            }
        }

        show.m_Center = hasPrintbox ? printboxPos : bounds.center;
        // The radius reaches from the orbit centre to the far side of the bounds. With a printbox
        // at the origin and bounds centred at (3,0,4) with extents (1,1,1), it is 5 + 1.73 ≈ 6.73;
        // 0.1 is the floor.
        show.m_Radius = Mathf.Max(0.1f, (bounds.center - show.m_Center).magnitude + bounds.extents.magnitude);
        show.m_TurnAngle = 0f;
        show.m_IsShowThing = true;
        show.m_Camera.clearFlags = CameraClearFlags.SolidColor;
        show.m_Camera.cullingMask = 1 << MyGlobal.Layer_RTShowThing;
        show.m_Camera.targetTexture = show.m_ThingTexture;
        show.m_Camera.enabled = true;
        show.PlaceCamera();
    }

    /// <summary>
    /// 显示方案：从当前相机的视角看整个场景，并屏蔽当前相机
    /// </summary>
    public static void ToDisplayCase()
    {
        RTShowThing show = Instance;
        show.Restore();
        Camera main = Camera.main;
        if (main == null)
        {
            HBLog.Warning("Warnning: no main camera to show the case");
            return;
        }
        show.SetCaseView(main);
        // The main camera is remembered so Restore can enable it again.
        main.enabled = false;
        show.m_HideCamera = main;
    }

    public static void ToHide()
    {
        if (m_Instance != null)
        {
            m_Instance.Restore();
        }
    }

    private void Restore()
    {
        for (int i = 0; i < m_ShowObjs.Count; i++)
        {
            if (m_ShowObjs[i] != null)
            {
                m_ShowObjs[i].layer = m_ShowLayers[i];
            }
        }
        m_ShowObjs.Clear();
        m_ShowLayers.Clear();
        if (m_HideCamera != null)
        {
            m_HideCamera.enabled = true;
        }
        m_HideCamera = null;
        m_IsShowThing = false;
        m_TurnDir = 0;
        m_Camera.enabled = false;
    }

    private void SetCaseView(Camera main)
    {
        m_Camera.CopyFrom(main);
        m_Camera.cullingMask = main.cullingMask & ~(1 << MyGlobal.Layer_RTShowThing);
        m_Camera.targetTexture = m_CaseTexture;
        m_Camera.enabled = true;
    }
    #endregion

    #region 视角
    /// <summary>
    /// 远近：0 最远，1 最近
    /// </summary>
    public static void AdjustDistance(float value)
    {
        Instance.m_Distance = Mathf.Clamp01(value);
        Instance.PlaceCamera();
    }

    /// <summary>
    /// 俯视角（度）
    /// </summary>
    public static void SetViewAngle(int value)
    {
        Instance.m_ViewAngle = Mathf.Clamp(value, -89, 89);
        Instance.PlaceCamera();
    }

    public static void TurnStart(bool left)
    {
        Instance.m_TurnDir = left ? 1 : -1;
    }

    public static void TurnStop()
    {
        Instance.m_TurnDir = 0;
    }

    private void PlaceCamera()
    {
        if (!m_IsShowThing)
        {
            return;
        }
        // fit is the distance at which a sphere of m_Radius fills the vertical field of view. A 60
        // degree fov gives sin 30° = 0.5, so fit = 2 × radius. At the default m_Distance of 0.5
        // the camera sits at 1.4 × fit.
        float fit = m_Radius / Mathf.Sin(m_Camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        float distance = fit * Mathf.Lerp(FarScale, NearScale, m_Distance);
        Quaternion rot = Quaternion.Euler(m_ViewAngle, m_TurnAngle, 0f);
        // The camera is set back from the centre along its rotated forward axis, so it faces
        // m_Center; the far plane reaches past the sphere's far side.
        transform.position = m_Center - rot * Vector3.forward * distance;
        transform.rotation = rot;
        m_Camera.nearClipPlane = 0.01f;
        m_Camera.farClipPlane = distance + m_Radius * 2f;
    }
    #endregion

    #region 封面
    /// <summary>
    /// 素材封面：预览相机当前看到的
    /// </summary>
    public static void SaveToPng(string filePath)
    {
        RTShowThing show = Instance;
        // Render draws a frame even while the camera is disabled; the item texture is used when no
        // target is set.
        if (show.m_Camera.targetTexture == null)
        {
            show.m_Camera.targetTexture = show.m_ThingTexture;
        }
        show.m_Camera.Render();
        RenderTexture rt = show.m_Camera.targetTexture;
        RenderTexture old = RenderTexture.active;
        // ReadPixels reads from RenderTexture.active, so the target is made active for the read
        // and the previous one is put back.
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        tex.Apply();
        RenderTexture.active = old;
        WritePng(filePath, tex);
    }

    /// <summary>
    /// 方案封面：当前相机的视角
    /// </summary>
    public static void SaveCaseToPng(string filePath)
    {
        RTShowThing show = Instance;
        // An active case view is saved as it is. Otherwise the view is set up just for the capture
        // and disabled afterwards, and Restore also ends any item preview.
        if (show.m_HideCamera != null)
        {
            SaveToPng(filePath);
            return;
        }
        Camera main = Camera.main;
        if (main == null)
        {
            HBLog.Error("error -- no main camera for the case cover");
            return;
        }
        show.Restore();
        show.SetCaseView(main);
        SaveToPng(filePath);
        show.m_Camera.enabled = false;
    }

    /// <summary>
    /// 户型封面：帧末截取整个屏幕（调用者已隐藏顶部界面并把户型缩放到屏幕中央）
    /// </summary>
    public static IEnumerator SaveHall2DToPng(string filePath)
    {
        // Screen pixels are complete only after rendering, so this must run as a coroutine that
        // waits for the end of the frame.
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();
        WritePng(filePath, tex);
    }

    private static void WritePng(string filePath, Texture2D tex)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllBytes(filePath, tex.EncodeToPNG());
        }
        catch (Exception e)
        {
            HBLog.Error("error -- save png failed: " + filePath + " | " + e.Message);
        }
        // The texture is destroyed whether or not the write succeeded; failures are logged, not
        // thrown.
        Destroy(tex);
    }
    #endregion
}
