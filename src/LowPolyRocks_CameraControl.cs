/*
 * Moves the object each frame at a fixed per-axis speed in units per second, in its local space
 * and independent of frame rate.
 */
using UnityEngine;

public class LowPolyRocks_CameraControl : MonoBehaviour
{
    [Range(-10f, 10f)]
    public float cameraMoveSpeed_x;
    [Range(-10f, 10f)]
    public float cameraMoveSpeed_y;
    [Range(-10f, 10f)]
    public float cameraMoveSpeed_z;

    void Update()
    {
        gameObject.transform.Translate(cameraMoveSpeed_x * Time.deltaTime, cameraMoveSpeed_y * Time.deltaTime, cameraMoveSpeed_z * Time.deltaTime);
    }
}
