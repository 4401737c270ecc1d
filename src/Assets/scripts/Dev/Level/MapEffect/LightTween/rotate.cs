/*
 * Spins the object about its local axis at speed degrees per second, each frame.
 */
using UnityEngine;

// 灯筒自转：灯亮时转动，灯灭时由 LightAnimation 关闭
public class rotate : MonoBehaviour
{
    public Vector3 axis = Vector3.forward;
    public float speed = 90f;

    void Update()
    {
        transform.Rotate(axis * speed * Time.deltaTime, Space.Self);
    }
}
