/*
 * Maps the level element lifecycle onto UnityEvents wired up in the inspector. Start, stop, reset,
 * init and level exit each raise their matching event, while pause, resume and per-frame time
 * updates do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Elements
{
    public class ElementEventSender : MonoBehaviour, IElement
    {
        public UnityEvent OnStartElement;
        public UnityEvent OnStopElement;
        public UnityEvent OnResetElement;
        public UnityEvent OnInitElement;
        public UnityEvent OnLevelExited;

        public void LevelPaused()
        {

        }

        public void LevelResumed()
        {

        }

        /// <summary>
        /// The time argument is dropped; listeners receive no parameters.
        /// </summary>
        public void StartElement(float time)
        {
            OnStartElement?.Invoke();
        }

        public void StopElement()
        {
            OnStopElement?.Invoke();
        }

        public void ResetElement()
        {
            OnResetElement?.Invoke();
        }

        /// <summary>
        /// The level argument is not passed on to listeners.
        /// </summary>
        public void InitElement(LevelBase level)
        {
            OnInitElement?.Invoke();
        }

        public void UpdateTime(float time)
        {

        }

        public void LevelExited()
        {
            OnLevelExited?.Invoke();
        }
    }
}
