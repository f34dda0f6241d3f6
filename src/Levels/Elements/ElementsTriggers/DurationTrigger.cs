/*
 * Turns the one-shot time trigger into a timed phase. After the trigger fires, each time update
 * passes the elapsed fraction of Duration to DurationLoop, which subclasses override.
 */
using UnityEngine;

namespace Levels.Elements.ElementsTriggers
{
    public class DurationTrigger : ElementTrigger
    {
        public float Duration;
        float timeCounter;
        float progress;

        public bool insideDuration;

        protected override void Triggered()
        {
            insideDuration = true;
        }

        public override void ResetElement()
        {
            timeCounter = 0f;
            progress = 0f;
            insideDuration = false;
            base.ResetElement();
        }

        public override void UpdateTime(float time)
        {
            if (insideDuration)
            {
                // Advances by frame delta rather than by the level time argument. For example,
                // Duration 2 with 0.5 s updates gives 0.25, 0.5 and 0.75, then the final call
                // receives exactly 1 and the phase ends.
                timeCounter += Time.deltaTime;
                progress = timeCounter / Duration;
                if (progress < 1f)
                {
                    DurationLoop(progress);
                }
                else
                {
                    insideDuration = false;
                    DurationLoop(1f);
                }
            }
            base.UpdateTime(time);
        }

        protected virtual void DurationLoop(float progress)
        {

        }
    }
}
