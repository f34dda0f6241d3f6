/*
 * ElementTrigger subclass that forwards its one-shot trigger and the start, stop, reset and init
 * calls to UnityEvents wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Elements.ElementsTriggers
{
    public class UnityEventElementTrigger : ElementTrigger
    {
        public UnityEvent OnStarted;
        public UnityEvent OnStoped;
        public UnityEvent OnTriggered;
        public UnityEvent OnReseted;
        public UnityEvent OnInited;

        protected override void Triggered()
        {
            OnTriggered?.Invoke();
        }

        public override void StartElement(float time)
        {
            base.StartElement(time);
            OnStarted?.Invoke();
        }

        public override void StopElement()
        {
            base.StopElement();
            OnStoped?.Invoke();
        }

        public override void ResetElement()
        {
            // The base call runs first, so the trigger is already rearmed when the OnReseted
            // listeners run.
            base.ResetElement();
            OnReseted?.Invoke();
        }

        public override void InitElement(LevelBase level)
        {
            base.InitElement(level);
            OnInited?.Invoke();
        }
    }
}
