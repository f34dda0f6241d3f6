/*
 * Flies the game-over stars along Bezier paths. Play checks which clock stars are achieved, starts
 * each achieved star's path at that clock star's world position plus starPosOffset, recalculates
 * the path and shows its image. Update then moves the star images along their paths by the time
 * elapsed since Play.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.City
{
    public class GameOverStars : MonoBehaviour
    {
        public Clock clock;
        public Image[] stars = new Image[3];
        public Vector3 starPosOffset;
        public BezierPath [] starPaths = new BezierPath [3];

        Vector3 tmpPos = new Vector3();

        bool isPlaying = false;

        float timeCounter = 0f;

        public void Play()
        {
            // isPlaying becomes true only if at least one clock star is achieved; with none,
            // Update moves nothing.
            isPlaying = false;
            timeCounter = 0f;

            // Indexes stars and starPaths by clock.stars.Length, so both arrays need at least as
            // many entries as the clock has stars.
            for (int i = 0; i < clock.stars.Length; i++)
            {
                stars[i].enabled = false;
                if (clock.stars[i].IsAchieved)
                {
                    isPlaying = true;
                    starPaths[i].points[0].p1 = clock.stars[i].star.transform.position + starPosOffset;
                    starPaths[i].CalculatePoints();
                    stars[i].enabled = true;
                }
            }
        }

        void OnEnable()
        {
            isPlaying = false;
            for (int i = 0; i < stars.Length; i++)
                stars[i].enabled = false;
        }

        void Update()
        {
            if (isPlaying)
            {
                timeCounter += Time.deltaTime;
                // Moves every path's image, including hidden ones for unachieved stars, all driven
                // by the same shared timer.
                for (int i = 0; i < starPaths.Length; i++)
                {
                    stars[i].transform.position = starPaths[i].GetPositionByTime(timeCounter);
                }
            }
        }
    }
}
