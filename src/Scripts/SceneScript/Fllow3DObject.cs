/*
 * Pins a UI element over this object's screen position after each frame's updates, shifted by a
 * pixel offset, and hides it when off-screen.
 */
using UnityEngine;

public class Fllow3DObject : MonoBehaviour {

    public RectTransform rectBloodPos;//血条  


    public int offstex;
    public int offsety;
    // Update is called once per frame  
    private void Update() {
    }
    private void LateUpdate() {
        //获取3D物体的3D位置坐标  
        Vector3 pos = Camera.main.WorldToScreenPoint(this.transform.position);
        rectBloodPos.position = new Vector2(pos.x, pos.y) + new Vector2(offstex, offsety);
        // Negative z means the point lies behind the camera, where the projected x and y are not
        // meaningful.
        if (pos.x > Screen.width || pos.x < 0 || pos.y > Screen.height || pos.y < 0 || pos.z < 0) {
            rectBloodPos.gameObject.SetActive(false);
        } else {
            rectBloodPos.gameObject.SetActive(true);
        }
    }
}
