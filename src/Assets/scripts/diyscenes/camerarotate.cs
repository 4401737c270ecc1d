/*
 * While the left button or a touch is held, horizontal drag adds yaw to this object and vertical
 * drag adds pitch, clamped to ±60°, to the first child camera; with no child camera, both angles
 * go onto this object.
 */
using UnityEngine;

/// <summary>
/// 按住鼠标（触屏）拖动转视角：左右转玩家，上下转相机
/// </summary>
public class camerarotate : MonoBehaviour
{
    float sensitivity = 3f;
    float minimumY = -60f;
    float maximumY = 60f;
    float rotationX = 0f;
    float rotationY = 0f;
    Transform cameraTran;

    void Start()
    {
        Camera cam = GetComponentInChildren<Camera>();
        cameraTran = cam != null ? cam.transform : transform;
        // Yaw starts from the current heading so the first drag doesn't snap. Pitch starts at 0,
        // so the first drag replaces any pitch the camera had.
        rotationX = transform.localEulerAngles.y;
    }

    void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        rotationX += Input.GetAxis("Mouse X") * sensitivity;
        rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivity, minimumY, maximumY);
        if (cameraTran == transform)
        {
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, rotationX, 0);
            cameraTran.localEulerAngles = new Vector3(-rotationY, 0, 0);
        }
    }
}
