/*
 * A one-shot trigger volume. Start makes sure there is a BoxCollider and marks it as a trigger.
 * When a collider enters while Enabled is true, it notifies the ITrigerable components under
 * TrigerableContainer, turns itself off and invokes Event. Enabled starts false, so it has to be
 * set to true before the trigger can fire.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Triggers
{
    public class Trigger : MonoBehaviour
    {

        public GameObject TrigerableContainer;

        private BoxCollider BoxCollider;

        [ExecuteInEditMode]
        protected virtual void Start()
        {

            BoxCollider = GetComponent<BoxCollider>();
            if (BoxCollider == null)
            {
                BoxCollider = gameObject.AddComponent<BoxCollider>();
            }
            // As a trigger, the collider raises OnTriggerEnter instead of blocking physically.
            BoxCollider.isTrigger = true;


        }

        public bool Enabled { get; set; }

        public UnityEvent Event = new UnityEvent();


        protected virtual void OnTriggerEnter(Collider col)
        {
            if (Enabled)
            {
                // Notifies an ITrigerable on the container and every other ITrigerable found in it
                // and its children, each once.
                if (TrigerableContainer != null)
                {
                    var trigger = TrigerableContainer.GetComponent<ITrigerable>();
                    if (trigger != null)
                        trigger.TriggerMe(this);
                    
                // GetComponentsInChildren also returns the container's own component, which is why
                // the one already notified is skipped.
                foreach(var childTrigger in TrigerableContainer.GetComponentsInChildren<ITrigerable>())
                    if (childTrigger != trigger)
                        childTrigger.TriggerMe(this);
                }

                // Enabled is cleared before Event runs, so a later entry does nothing until
                // something sets it back to true.
                Enabled = false;

                Event.Invoke();

            }
        }

    }
}
