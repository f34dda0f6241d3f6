/*
 * Standalone one-shot time trigger with UnityEvents. UpdateTime fires OnTriggered once, when the
 * level time reaches TriggerTime. ResetElement rearms it and fires it at once if TriggerTime is
 * zero or below. Subclasses can hook the moment of triggering through TriggeredThisFrame.
 */
using DG.Tweening;
using Kingdox.UniFlux;
using RalleTix.ObservableEvent;
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Elements
{
    public class TimeTrigger : MonoBehaviour, IElement
    {
        public UnityEvent OnTriggered;
        public UnityEvent OnStarted;
        public UnityEvent OnStoped;
        public UnityEvent OnReseted;
        public bool AutoSetTriggerTime;
        public float TriggerTime;

        bool autoTimeSet;
        bool triggered;
        public bool IsTriggered => triggered;

        protected virtual void OnEnable()
        {
           
        }

        protected virtual void OnDisable()
        {

        }

        protected virtual void TriggeredThisFrame() { }

        private void Triggered()
        {
            // With AutoSetTriggerTime on, triggering is blocked until InitElement has set
            // autoTimeSet, so nothing fires before the first init.
            if (AutoSetTriggerTime && !autoTimeSet)
            {
                return;
            }
            triggered = true;
            TriggeredThisFrame();
            OnTriggered?.Invoke();
        }

        public virtual void UpdateTime(float time)
        {
            if (!IsTriggered && TriggerTime <= time)
            {
                Triggered();
            }
        }

        public void LevelPaused()
        {

        }

        public void LevelResumed()
        {

        }

        public virtual void StartElement(float time)
        {
            OnStarted?.Invoke();
        }

        public virtual void StopElement()
        {
            OnStoped?.Invoke();
        }

        public virtual void ResetElement()
        {
            triggered = false;
            OnReseted?.Invoke();

            if (TriggerTime <= 0f)
            {
                // A zero or negative trigger time fires during the reset itself, before any time
                // update. For example, TriggerTime 0 raises OnReseted and then OnTriggered.
                Triggered();
            }
        }

        public virtual void InitElement(LevelBase level)
        {
            // Only sets the flag; TriggerTime itself is left unchanged.
            if (AutoSetTriggerTime && !autoTimeSet)
            {
                autoTimeSet = true;
            }
        }

        public void LevelExited()
        {

        }
    }
}
