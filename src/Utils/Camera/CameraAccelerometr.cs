/*
 * Tilts the object away from its starting local rotation according to the device's acceleration
 * each frame, easing toward the target with Slerp.
 */
using UnityEngine;

namespace Utils.Camera
{
    public class CameraAccelerometr : MonoBehaviour
    {
        [SerializeField]
        float rotXPower;
        [SerializeField]
        float rotZPower;
        [SerializeField]
        float Speed;

        Vector3 acc;
        Vector3 tmpVec = Vector3.zero;
        Vector3 initRot;

        private void Awake()
        {
            initRot = transform.localEulerAngles;
        }

        void Update()
        {

            acc = Accelerometr.acceleration;
            
            // acc.x drives the y angle and acc.y drives the z angle. With rotXPower 10, an acc.x
            // of 0.5 adds 5 degrees.
            tmpVec.y = acc.x * rotXPower;
            tmpVec.z = acc.y * rotZPower;
            // Rotations are slerped, so the camera turns the short way round across 0 and 360.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(initRot + tmpVec), Time.deltaTime * Speed);

        }
    }
}
