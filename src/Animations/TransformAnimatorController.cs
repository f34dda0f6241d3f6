using DG.Tweening;
using Triggers;
using UnityEngine;

namespace Animations
{
    /// <summary>
    /// Turns a set of transforms between a start and an end local rotation, all with the same
    /// duration and ease. A trigger plays it forward.
    /// </summary>
    public class TransformAnimatorController : MonoBehaviour, ITrigerable
    {
        [System.Serializable]
        public class TransformAnimation
        {
            public Transform target;
            public Vector3 startLocalRot;
            public Vector3 endLocalRot;
        }

        public TransformAnimation[] animations;

        public float duration = 1f;

        public Ease ease = Ease.Linear;

        Tween[] tweens;
        int runningTweens;

        public void PlayAnimations(TweenCallback onFinished)
        {
            Animate(false, onFinished);
        }

        public void RewindAnimations(TweenCallback onFinished)
        {
            Animate(true, onFinished);
        }

        /// <summary>
        /// Stops any running tweens and puts every target at its start rotation at once.
        /// </summary>
        public void GoToStart()
        {
            KillTweens();
            for (int i = 0; i < animations.Length; i++)
            {
                animations[i].target.localRotation = Quaternion.Euler(animations[i].startLocalRot);
            }
        }

        public void TriggerMe(Trigger trigger)
        {
            PlayAnimations(null);
        }

        /// <summary>
        /// Every target jumps to the pose it leaves from and turns to the other one. A run started
        /// before this one is killed, so its callback never fires; onFinished fires once, after the
        /// last tween of this run completes.
        /// </summary>
        void Animate(bool rewind, TweenCallback onFinished)
        {
            KillTweens();
            tweens = new Tween[animations.Length];
            runningTweens = animations.Length;
            for (int i = 0; i < animations.Length; i++)
            {
                TransformAnimation animation = animations[i];
                animation.target.localRotation = Quaternion.Euler(rewind ? animation.endLocalRot : animation.startLocalRot);
                tweens[i] = animation.target.DOLocalRotate(rewind ? animation.startLocalRot : animation.endLocalRot, duration)
                    .SetEase(ease)
                    .OnComplete(() =>
                    {
                        runningTweens--;
                        if (runningTweens == 0 && onFinished != null)
                        {
                            onFinished();
                        }
                    });
            }
            if (runningTweens == 0 && onFinished != null)
            {
                onFinished();
            }
        }

        void KillTweens()
        {
            if (tweens != null)
            {
                for (int i = 0; i < tweens.Length; i++)
                {
                    tweens[i].Kill();
                }
                tweens = null;
            }
        }
    }
}
