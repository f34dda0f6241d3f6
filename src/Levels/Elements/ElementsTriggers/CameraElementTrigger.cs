/*
 * Once the level time reaches the trigger time, animates the shared camera holder toward a target
 * rotation, scale and offset, each with its own duration and ease. UseTransformSetting chooses
 * where the rotation and scale targets come from: this object's own transform, or the serialized
 * vectors.
 */
using DG.Tweening;
using UnityEngine;

namespace Levels.Elements.ElementsTriggers
{
    public class CameraElementTrigger : ElementTrigger
    {
        public Vector3 rotation;
        public Vector3 offsetPos = Vector3.zero;
        public Vector3 scale = Vector3.one;

        public float rotationDuration;
        public Ease rotationEase;
        public float scaleDuration;
        public Ease scaleEase;
        public float offsetPosDuration;
        public Ease offsetPosEase;

        public bool UseTransformSetting = false;

        protected override void Triggered()
        {
            if (UseTransformSetting)
            {
                // Takes the world rotation but the local scale of this transform. In both branches
                // the offset always comes from offsetPos.
                CameraHolder.INSTANCE.AnimateRotation(transform.rotation.eulerAngles, rotationDuration, RotateMode.Fast, rotationEase);
                CameraHolder.INSTANCE.AnimateScale(transform.localScale, scaleDuration, scaleEase);
                CameraHolder.INSTANCE.AnimateOffset(offsetPos, offsetPosDuration, offsetPosEase);
            }
            else
            {
                CameraHolder.INSTANCE.AnimateRotation(rotation, rotationDuration, RotateMode.Fast, rotationEase);
                CameraHolder.INSTANCE.AnimateScale(scale, scaleDuration, scaleEase);
                CameraHolder.INSTANCE.AnimateOffset(offsetPos, offsetPosDuration, offsetPosEase);
            }
        }
    }
}
