/*
 * Standalone time trigger that repeats ElementTrigger's one-shot rule without deriving from it. It
 * raises UnityEvents wired in the inspector for trigger, start, stop, reset and init. TriggerTime
 * can also be set from outside through ITriggerTimeElement.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Elements.ElementsTriggers
{
    public class EventsElementTrigger : MonoBehaviour, IElement, ITriggerTimeElement
    {
        public float TriggerTime;
        public bool CalculateTriggerTime;
        
        public UnityEvent Triggered;
        public UnityEvent Started;
        public UnityEvent Stopped;
        public UnityEvent Reseted;
        public UnityEvent Inited;

        private protected bool triggered { get; private set; }

        public void SetTriggerTime(float time)
        {
            TriggerTime = time;
        }

        /// <summary>
        /// The null-conditional call skips an unassigned event field instead of throwing.
        /// </summary>
        private void PropagateEvent(UnityEvent eventValue)
        {
            eventValue?.Invoke();
        }

        public void LevelPaused()
        {

        }

        public void LevelResumed()
        {

        }

        public void StartElement(float time)
        {
            PropagateEvent(Started);
        }

        public void StopElement()
        {
            PropagateEvent(Stopped);
        }

        public virtual void ResetElement()
        {
            triggered = false;

            PropagateEvent(Reseted);
        }

        public void InitElement(LevelBase level)
        {
            PropagateEvent(Inited);
        }

        public virtual void UpdateTime(float time)
        {
            // Fires Triggered once, when the time first reaches TriggerTime. Only ResetElement
            // clears the flag, so only a reset lets it fire again.
            if (!triggered && time >= TriggerTime)
            {
                triggered = true;
                PropagateEvent(Triggered);
            }
        }

        public void LevelExited()
        {

        }

        /// <summary>
        /// Explicit implementation that exposes this component's GameObject through the interface.
        /// </summary>
        GameObject ITriggerTimeElement.gameObject => gameObject;
    }
}
