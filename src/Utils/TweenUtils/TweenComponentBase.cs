/*
 * Base for components that own one DOTween tween. Awake calls InitTween, where a subclass creates
 * the tween and then calls this base version to pause it and apply the shared delay, loops, ease
 * and update settings. PlayTween, StopTween and ResetTween then drive that tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Utils.TweenUtils
{
    public abstract class TweenComponentBase : MonoBehaviour
    {
        public float delay;
        public int loops;
        public LoopType loopsType;
        public UpdateType updateType;
        public Ease ease;
        protected Tween tween;

        protected virtual void InitTween()
        {
            if (tween !=null) {
                // Paused straight away so the tween waits for PlayTween instead of starting on its
                // own.
                tween.Pause();
                tween.SetDelay(delay);
                tween.SetLoops(loops, loopsType);
                tween.SetEase(ease);
                tween.SetUpdate(updateType);
            }
        }

        /// <summary>
        /// Call TweenComponent animation play
        /// </summary>
        public void PlayTween()
        {
            tween.Play();
        }

        /// <summary>
        /// Call TweenComponent animation pause. 
        /// </summary>
        public void StopTween()
        {
            tween.Pause();

        }

        public virtual void ResetTween()
        {
            tween.Rewind();
        }

        protected virtual void Awake()
        {
            InitTween();
        }
    }
}
