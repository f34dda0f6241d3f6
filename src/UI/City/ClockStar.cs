/*
 * A single goal marker on the clock dial. Setting percentsGoal stores the threshold and rotates
 * the star to that spot on the dial. UpdatePercents then switches the achieved look on or off when
 * the score fraction crosses the threshold in either direction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.City
{
    public class ClockStar : MonoBehaviour
    {
        public Image star;
        public Vector3 achievedContentScale;
        public Transform content;

        public bool IsAchieved { get { return achievedState; } }

        private bool achievedState = false;

        private float _percents = 0f;

        public float percentsGoal
        {
            get
            {
                return _percents;
            }
            set
            {
                _percents = value;
                var euler = transform.localEulerAngles;
                // A goal of 0.5 gives z = -180, the same angle Clock gives its hand at that
                // fraction, so the hand reaches the star exactly at the goal.
                euler.z = -360f * _percents;
                transform.localEulerAngles = euler;
            }
        }

        public void UpdatePercents(float value)
        {
            // Only state changes touch the image and scale, so repeated calls on the same side of
            // the goal do nothing. Reaching the goal exactly counts as achieved.
            if (!achievedState && value >= _percents)
            {
                star.enabled = true;
                content.localScale = achievedContentScale;
                achievedState = true;
            }
            else if (achievedState && value < _percents)
            {
                star.enabled = false;
                content.localScale = Vector3.one;
                achievedState = false;
            }
        }

        void Awake()
        {
            // Every star starts hidden and unscaled, matching achievedState false.
            star.enabled = false;
            content.localScale = Vector3.one;
            achievedState = false;
        }
    }
}
