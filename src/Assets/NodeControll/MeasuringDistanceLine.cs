/*
 * Draws a distance line from one face of the object in MeasuringLineControl.currentTrans to
 * whatever it hits in the direction set by directionType, and labels the line in millimetres.
 * Start caches the child node, its on-screen label and the LineRenderer. Each Update recasts the
 * ray, so the line and label follow the object while currentTrans is set; once it is null, they
 * keep their last state.
 */
using UnityEngine;
using UnityEngine.UI;
public class MeasuringDistanceLine : MonoBehaviour
{
    public Color lineColor = Color.white;
    public float lineWidth = 0.015f;
    public enum DirectionType
    {
        Forward,
        Back,
        Left,
        Right,
        Up,
        Down,
    };
    public DirectionType directionType;
    private LineRenderer lineRenderer;
    private RaycastHit raycastHit;
    private Transform nodeTrans;
    //屏幕上显示的节点
    private Text showText;
    private Transform showTrans;
    private LayerMask layerMask;
    // Use this for initialization
    void Start()
    {
        // This stores the layer index of "3DAxis". DrawMeasuringLine turns it into a mask of every
        // layer except that one, so objects on that layer never stop the measuring ray.
        layerMask = LayerMask.NameToLayer("3DAxis");
        nodeTrans = transform.Find("node");
        showTrans = nodeTrans.GetComponent<Fllow3DObject>().rectBloodPos.transform;
        showText = showTrans.Find("Text").GetComponent<Text>();
        lineRenderer = transform.GetComponent<LineRenderer>();
        lineRenderer.startWidth = lineWidth;
        // Only the RGB of lineColor is used; alpha is forced to 1 at both ends.
        lineRenderer.startColor = new Color(lineColor.r, lineColor.g, lineColor.b, 1);
        lineRenderer.endWidth = lineWidth;
        lineRenderer.endColor = new Color(lineColor.r, lineColor.g, lineColor.b, 1);
        lineRenderer.useWorldSpace = true;
    }

    // Update is called once per frame
    void Update()
    {
        DrawMeasuringLine();
    }
    private void DrawMeasuringLine()
    {
        if (MeasuringLineControl.currentTrans != null)
        {
            // The line and label are hidden first, so they reappear only when this frame's ray
            // hits; on a miss the node is hidden too.
            lineRenderer.enabled = false;
            showTrans.gameObject.SetActive(false);
            Vector3[] boundVectors = UtilityAglorithmScript.GetObjBoundsSixFaceCenterPos(MeasuringLineControl.currentTrans);
            //进行射线检测，检测boundVectors中指定下标位置的碰撞，另一端是碰撞到其他模型，起点在碰撞位置，终点碰撞到的模型
            Vector3 rayDir = transform.forward;
            Vector3 rayPos = Vector3.zero;
            // The face position comes by fixed index from the bounds helper (Forward 2, Back 4,
            // Left 3, Right 1, Up 5, Down 0), and the direction comes from this object's own axes.
            switch (directionType)
            {
                case DirectionType.Forward:rayDir = transform.forward;rayPos = boundVectors[2]; break;
                case DirectionType.Back: rayDir = -transform.forward; rayPos = boundVectors[4]; break;
                case DirectionType.Left: rayDir = -transform.right; rayPos = boundVectors[3]; break;
                case DirectionType.Right: rayDir = transform.right; rayPos = boundVectors[1]; break;
                case DirectionType.Up: rayDir = transform.up; rayPos = boundVectors[5]; break;
                case DirectionType.Down: rayDir = -transform.up; rayPos = boundVectors[0]; break;
            }
            // Moving this object to the start point keeps it at the line's origin every frame.
            transform.position = rayPos;
            Ray boundRay = new Ray(rayPos, rayDir);
            LayerMask newLayerMask = ~(1 << layerMask.value);
            if (Physics.Raycast(boundRay, out raycastHit, 1000, newLayerMask))
            {
                lineRenderer.enabled = true;
                lineRenderer.SetPosition(0, rayPos);
                lineRenderer.SetPosition(1, raycastHit.point);
                showTrans.gameObject.SetActive(true);
                nodeTrans.gameObject.SetActive(true);
                float distance = Vector3.Distance(raycastHit.point, rayPos);
                // The distance is multiplied by 1000 and truncated, not rounded, so 0.2347 units
                // shows "234mm".
                showText.text = ((int)(distance * 1000)).ToString() + "mm";
                RectTransform rectText = showTrans.GetComponent<RectTransform>();
                // The label background is as wide as the summed glyph advances plus 20, so empty
                // text still gives a width of 20.
                rectText.sizeDelta = new Vector2(GetTextWidth(showText, showText.fontSize, FontStyle.Normal) + 20, rectText.sizeDelta.y);
            }
            else
            {
                nodeTrans.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 计算文字长度
    /// </summary>
    /// <param name="text">文字对象</param>
    /// <param name="FintSize">字体大小</param>
    /// <param name="fontStyle">字体样式</param>
    /// <returns></returns>
    private float GetTextWidth(Text text, int FintSize, FontStyle fontStyle)
    {
        // The characters are requested first so that GetCharacterInfo returns glyph data for them.
        // Advances are then summed at text.fontSize in the normal style.
        text.font.RequestCharactersInTexture(text.text, text.fontSize, FontStyle.Normal);
        CharacterInfo characterInfo;
        float width = 0;
        for (int i = 0; i < text.text.Length; i++)
        {
            text.font.GetCharacterInfo(text.text[i], out characterInfo, text.fontSize);
            width += characterInfo.advance;
        }
        return width;
    }
}
