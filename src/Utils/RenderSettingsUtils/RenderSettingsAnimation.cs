/*
 * Animates global RenderSettings against a clock the caller supplies. The base class only defines
 * the steps, as empty virtual methods. The ambient and fog subclasses record the scene's values in
 * InitAnimation and capture the current values and start time in StartAnimation. They blend toward
 * their target fields on each UpdateAnimation, and ResetAnimation puts the recorded values back.
 */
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
        /// time must come from the same clock later passed to UpdateAnimation, since progress is
        /// measured from it.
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
        float startTime;
        float progress;
        public override void StartAnimation(float time)
        {
            isAnimating = true;
            startTime = time;
            // Blending starts from the ambient light at the moment of this call, not from the
            // value recorded by InitAnimation.
            startAmbient = RenderSettings.ambientLight;
        }

        public override void StopAnimation()
        {
            isAnimating = false;
        }

        /// <summary>
        /// Restores what InitAnimation recorded, so InitAnimation must run first; otherwise the
        /// field still holds an all-zero color.
        /// </summary>
        public override void ResetAnimation()
        {
            StopAnimation();
            RenderSettings.ambientLight = initAmbient;
        }

        public override void InitAnimation(LevelBase level)
        {
            initAmbient = RenderSettings.ambientLight;
        }

        public override void UpdateAnimation(float time)
        {
            if (isAnimating) {
                // With startTime 10 and duration 4, a time of 12 gives 0.5. At 14 or later the
                // target color is written and the animation stops.
                progress = (time - startTime)/ duration;
                RenderSettings.ambientLight = Color.Lerp(startAmbient, ambient, progress);
                if (progress >= 1) {
                    StopAnimation();
                }
            }
        }
    }

    [System.Serializable]
    public class RenderSettingsFogAnimation : RenderSettingsAnimationBase
    {
        public Color fogColor;
        public float fogStartDistance;
        public float fogEndDistance;
        Color startFogColor;
        float startFogStartDistance;
        float startFogEndDistance;
        Color initFogColor;
        float initFogStartDistance;
        float initFogEndDistance;
        bool isAnimating;
        float startTime;
        float progress;
        public override void StartAnimation(float time)
        {
            isAnimating = true;
            startTime = time;
            // All three fog values are captured together, so they blend from one consistent
            // starting point.
            startFogColor = RenderSettings.fogColor;
            startFogStartDistance = RenderSettings.fogStartDistance;
            startFogEndDistance = RenderSettings.fogEndDistance;
        }

        public override void StopAnimation()
        {
            isAnimating = false;
        }

        public override void ResetAnimation()
        {
            StopAnimation();
            RenderSettings.fogColor = initFogColor;
            RenderSettings.fogStartDistance = initFogStartDistance;
            RenderSettings.fogEndDistance = initFogEndDistance;
        }

        /// <summary>
        /// Records the fog at level start so ResetAnimation can restore it.
        /// </summary>
        public override void InitAnimation(LevelBase level)
        {
            initFogColor = RenderSettings.fogColor;
            initFogStartDistance = RenderSettings.fogStartDistance;
            initFogEndDistance = RenderSettings.fogEndDistance;
        }

        public override void UpdateAnimation(float time)
        {
            if (isAnimating) {
                // Color.Lerp and Mathf.Lerp clamp anything past 1.
                progress = (time - startTime)/ duration;
                RenderSettings.fogColor = Color.Lerp(startFogColor, fogColor, progress);
                RenderSettings.fogStartDistance = Mathf.Lerp(startFogStartDistance, fogStartDistance, progress);
                RenderSettings.fogEndDistance = Mathf.Lerp(startFogEndDistance, fogEndDistance, progress);
                // Stopping at progress 1 leaves the target values in place. Only ResetAnimation
                // returns to the recorded ones.
                if (progress >= 1) {
                    StopAnimation();
                }
            }
        }
    }
}
