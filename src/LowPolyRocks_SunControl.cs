/*
 * Turns the object about its local x and y axes at a steady rate in degrees per second.
 */
using UnityEngine;

public class LowPolyRocks_SunControl : MonoBehaviour
{
    [Range(-10f, 10f)]
    public float sunRotationSpeed_x;
    [Range(-10f, 10f)]
    public float sunRotationSpeed_y;

    void Update()
    {
        gameObject.transform.Rotate(sunRotationSpeed_x * Time.deltaTime, sunRotationSpeed_y * Time.deltaTime, 0);
    }
}
