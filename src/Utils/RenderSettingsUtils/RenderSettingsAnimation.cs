using Levels;
using UnityEngine;

namespace Utils.RenderSettingsUtils
{
    [System.Serializable]
    public class RenderSettingsAnimationBase
    {
        public bool UseAnimation;
        public float duration;
        /// <summary>
        /// time is the caller's clock, which UpdateAnimation must share, since progress is measured
        /// from this start value.
        /// </summary>
        public virtual void StartAnimation(float time)
        {
        }

        public virtual void StopAnimation()
        {
        }

        public virtual void ResetAnimation()
        {
        }

        public virtual void InitAnimation(LevelBase level)
        {

        }

        public virtual void UpdateAnimation(float time)
        {
        }
    }

    [System.Serializable]
    public class RenderSettingsAmbientAnimation : RenderSettingsAnimationBase
    {
        public Color ambient;
        Color startAmbient;
        Color initAmbient;
        bool isAnimating;
        float starTime;
        float progress;
        public override void StartAnimation(float time)
        {
            isAnimating = true;
            starTime = time;
            startAmbient = RenderSettings.ambientLight;
        }

        public override void StopAnimation()
        {
            isAnimating = false;
        }

        public override void ResetAnimation()
        {
            StopAnimation();
            RenderSettings.ambientLight = initAmbient;
        }

        /// <summary>
        /// Records the ambient light at level start so ResetAnimation can restore it.
        /// </summary>
        public override void InitAnimation(LevelBase level)
        {
            initAmbient = RenderSettings.ambientLight;
        }

        public override void UpdateAnimation(float time)
        {
            if (isAnimating) {
                // A 2-second duration started at time 10 reaches 0.5 at time 11; Color.Lerp clamps
                // anything past 1.
                progress = (time - starTime)/ duration;
                RenderSettings.ambientLight = Color.Lerp(startAmbient, ambient, progress);
                if (progress >= 1) {
                    StopAnimation();
                }
            }
        }
    }
}
