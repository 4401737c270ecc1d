/*
 * Moves and turns a player marker on a minimap every frame. Start finds the FPSController under
 * the object tagged Player. While the MipHallLayout is active, Update maps the player's world x
 * and z, as fractions of the Hall3D bounds size, onto the map's scaled width and height. The
 * result is measured from screen centre and shifted by the map's offset from the canvas node. When
 * the layout reports a rotated direction, the axes swap and the marker's angle gains an extra -90
 * degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerIcon : MonoBehaviour
{
    private GameObject playerObj;
    public RectTransform canvsNode;
    public MipHallLayout mipHallLayout;

    // Use this for initialization
    void Start()
    {
        // The lookup runs once, and both placement methods reuse this reference.
        playerObj = GameObject.FindGameObjectWithTag("Player").transform.Find("FPSController").gameObject;
    }

    void Update()
    {
        // No update happens while the layout is unassigned or inactive.
        if (mipHallLayout && mipHallLayout.gameObject.activeSelf)
        {
            bool isRotate = mipHallLayout.IsRotateDir();
            if (isRotate)
                DifferenceDir();
            else
                NormalDir();
        }
    }

    /// <summary>
    /// 疏散地图图片和UI方向一致
    /// </summary>
    void NormalDir()
    {
        float height = playerObj.transform.eulerAngles.y;
        transform.eulerAngles = new Vector3(0, 0, -height);
        // Example: x = 10 in a hall 40 wide gives 0.25, which on a 400-wide map at scale 1 places
        // the icon 100 px right of centre.
        float posX = playerObj.transform.position.x / Hall3D.bounds_3D.size.x;
        float posZ = playerObj.transform.position.z / Hall3D.bounds_3D.size.z;
        Vector3 offset = mipHallLayout.transform.position - canvsNode.position;
        Vector3 scale = mipHallLayout.transform.localScale;
        Vector3 posMap = new Vector3(mipHallLayout.Width * scale.x * posX + Screen.width * 0.5f + offset.x,
            mipHallLayout.Height * scale.y * posZ + Screen.height * 0.5f + offset.y);

        transform.position = posMap;
        // Dividing by lossyScale cancels parent scaling so the icon keeps a constant size; a
        // parent scale of 0.5 gives a local scale of 2.
        transform.localScale = new Vector3(transform.localScale.x / transform.lossyScale.x, transform.localScale.y / transform.lossyScale.y, 1);
    }

    /// <summary>
    /// 当疏散地图旋转的情况下，玩家小图标会向相反的方方向偏移，添加旋转90度来解决这个问题
    /// </summary>
    void DifferenceDir()
    {
        float height = playerObj.transform.eulerAngles.y;

        transform.eulerAngles = new Vector3(0, 0, -90 - height);

        float posX = playerObj.transform.position.x / Hall3D.bounds_3D.size.x;
        float posZ = playerObj.transform.position.z / Hall3D.bounds_3D.size.z;
        Vector3 offset = mipHallLayout.transform.position - canvsNode.position;
        Vector3 scale = mipHallLayout.transform.localScale;
        // In the rotated layout, the z fraction drives screen x through the map's Height, and the
        // x fraction drives negative screen y through its Width.
        Vector3 posMap = new Vector3(mipHallLayout.Height * scale.y * posZ + Screen.width * 0.5f + offset.x,
            -mipHallLayout.Width * scale.x * posX + Screen.height * 0.5f + offset.y);

        transform.position = posMap;
        transform.localScale = new Vector3(transform.localScale.x / transform.lossyScale.x, transform.localScale.y / transform.lossyScale.y, 1);
    }
}
