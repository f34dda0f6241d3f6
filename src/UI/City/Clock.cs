/*
 * Drives a level's score clock. Once InitElement subscribes it to score changes, each change fills
 * the background image by the score ratio, turns the indicator hand by the same fraction and lets
 * every star check its goal. Effect MIDI notes listed in notes start a scale pulse, and UpdateTime
 * copies that pulse onto scaleContent each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Levels.Utils;
using Levels;
using Levels.Elements;
using Midi;
using Utils;

namespace UI.City
{
    public class Clock : MonoBehaviour, IElement
    {
        public Transform scaleContent;
        public Image scoreBackground;
        public Transform clockIndicator;
        /// <summary>
        /// InitStars writes indices 0 to 2 directly, so this array needs at least three assigned
        /// stars.
        /// </summary>
        public ClockStar[] stars = new ClockStar[3];
        public List<MIDINoteIndex> notes;
        public AnimatedVector3 scaleVector;

        /// <summary>
        /// Reused buffer that scaleVector writes into each frame, so no new vector is allocated per
        /// frame.
        /// </summary>
        private Vector3 scaleRef = new Vector3();

        public void LevelPaused()
        {
        }

        public void LevelResumed()
        {
        }

        public void StartElement(float time)
        {
        }

        public void StopElement()
        {
            // Snaps the content back to its unscaled size so a pulse cut off mid-animation does
            // not leave the clock enlarged.
            scaleContent.localScale = Vector3.one;
        }

        public void ResetElement()
        {
            scaleContent.localScale = Vector3.one;
        }

        public void InitElement(LevelBase level)
        {

            scaleVector.Init();

            ScoreCounter.instance.OnScoreChanged += OnScoreChanged;
            LevelEffectsMidiReader.instance.RegisterEvent(1, EffectMidiNoteReceived);

            InitStars(level);
        }

        public void UpdateTime(float time)
        {
            // The scale is written only when Evaluate returns true; otherwise the last applied
            // scale stays.
            if (scaleVector.Evaluate(Time.deltaTime, ref scaleRef))
            {
                scaleContent.localScale = scaleRef;
            }
        }

        public void LevelExited()
        {
            ScoreCounter.instance.OnScoreChanged -= OnScoreChanged;
        }

        void InitStars(LevelBase level)
        {
            stars[0].percentsGoal = LevelSettings.Current.Star1Percents;
            stars[1].percentsGoal = LevelSettings.Current.Star2Percents;
            stars[2].percentsGoal = LevelSettings.Current.Star3Percents;
        }



        void EffectMidiNoteReceived(LevelEffectsMidiReader.EffectNote effectNote)
        {
            // Only notes in the notes list trigger a pulse; all other effect notes are ignored.
            if (notes.Contains(effectNote.note))
                scaleVector.Play(true);
        }

        void OnScoreChanged(int score, int maxScore)
        {
            // For example, a score of 30 with maxScore 120 gives 0.25. A maxScore of 0 gives 0
            // instead of dividing by zero.
            if (maxScore != 0)
                scoreBackground.fillAmount = (float)score / maxScore;
            else
                scoreBackground.fillAmount = 0f;

            for (int i = 0; i < stars.Length; i++)
                stars[i].UpdatePercents(scoreBackground.fillAmount);

            // A fraction of 0.25 gives z = -90, a quarter turn of the hand. This matches the angle
            // each ClockStar uses for its own goal.
            clockIndicator.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -scoreBackground.fillAmount * 360f));
        }
    }
}
