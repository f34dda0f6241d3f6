/*
 * Parallax drift for a menu element: each frame it eases the object from its start position toward
 * an offset given by device acceleration scaled per axis by offset.
 */
using UnityEngine;
using Utils;

namespace UI.City.Menu
{
    public class MenuAccelerometr : MonoBehaviour
    {
        [SerializeField]
        private Vector3 offset;

        [SerializeField]
        private float Speed;

        private Vector3 tmpVec = Vector3.zero;
        private Vector3 acc = Vector3.zero;
        private Vector3 initPos;

        void Awake()
        {
            initPos = transform.localPosition;            
        }

        void Update()
        {
            acc = Accelerometr.acceleration;

            // Only x and y follow the tilt, and z stays 0. For example, acc.x 0.5 with offset.x 40
            // moves the target 20 units right.
            tmpVec.x = acc.x * offset.x;
            tmpVec.y = acc.y * offset.y;

            // The step size is deltaTime × Speed; once that reaches 1, Vector3.Lerp clamps it and
            // the object snaps to the target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initPos + tmpVec, Time.deltaTime * Speed);
        }
    }
}
