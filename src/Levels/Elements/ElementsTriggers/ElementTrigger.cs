/*
 * Base for one-shot level elements. UpdateTime calls the abstract Triggered hook once, when the
 * level time first reaches TriggerTime, and ResetElement rearms it. The other lifecycle calls do
 * nothing unless a subclass overrides them.
 */
using Animations;
using UnityEngine;

namespace Levels.Elements.ElementsTriggers
{
    public abstract class ElementTrigger : MonoBehaviour, IElement
    {
        private protected bool triggered { get; private set; }
        public float TriggerTime;
        public bool CalculateTriggerTime;
        public void LevelPaused()
        {
           
        }

        public void LevelResumed()
        {
           
        }

        public virtual void StartElement(float time)
        {
            return;
        }

        public virtual void StopElement()
        {
           
        }

        public virtual void ResetElement()
        {
            triggered = false;
        }

        public virtual void InitElement(LevelBase level)
        {
        }

        public virtual void UpdateTime(float time)
        {
            // Uses >= so that a time jumping past TriggerTime still fires, but only once per
            // reset.
            if (!triggered && time >= TriggerTime)
            {
                triggered = true;
                Triggered();
            }
        }

        protected abstract void Triggered();

        public void LevelExited()
        {

        }
    }
}
