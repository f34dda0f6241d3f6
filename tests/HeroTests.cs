/*
 * Plays the example's levels through the Play helpers and checks how taps are graded and what the
 * hero does when a tap is early, missed or automated. Each test loads a level with Play.Level,
 * presses TapToPlay, then moves gameplay time forward with Play.TapAt and Play.To, or Commands for
 * single taps and waits. It then reads ScoreCounter.instance.Score, the hero's IsLive and
 * position, and Play.State. PartEndingAt finds the tap part due at a given time, so a test can
 * change its wrong-tap behaviour or omitted path before play begins.
 */
using System.Linq;
using Example;
using Levels;
using Levels.Path;
using Levels.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>HeroBase in the example's days: grading, wrong-tap behaviours, missed taps, autoplay.</summary>
    public class HeroTests
    {
        /// <summary>The part whose tap is due at that gameplay time.</summary>
        static PathPart PartEndingAt(LevelBase level, float time)
        {
            // Single throws unless exactly one tap part ends at that time; Approximately absorbs
            // float error in the stored end times.
            return level.LevelPathController.GetComponentsInChildren<PathPart>().Single(p => p.RequireTap && Mathf.Approximately(p.PathEndTime, time));
        }

        /// <summary>
        /// The tap is due at 3 s: offset 0.04 taps at 3.04 and scores 2, offset -0.07 taps at 2.93
        /// and scores 1.
        /// </summary>
        [Theory]
        [InlineData(0.04f, 2)] // Perfect
        [InlineData(-0.07f, 1)] // Good, on the early side
        public void TapWithinTheWindowScoresAndTurns(float offset, int points)
        {
            LevelBase level = Play.Level(1);
            TestSupport.Press("TapToPlay");
            Play.TapAt(3f + offset);
            Play.To(4f);
            Assert.Equal(points, ScoreCounter.instance.Score);
            Assert.True(level.Hero.IsLive);
            Assert.InRange(level.Hero.transform.position.x, 3f, 9f); // turned right
        }

        /// <summary>Day 3: tap 2 on time, then tap early for the right turn due at 3.2, then again at 3.2.</summary>
        [Theory]
        [InlineData(PathWrongTapBehaviour.JumpToWrongPath, 4)] // the wrong copy still takes the tap
        [InlineData(PathWrongTapBehaviour.CloseIndicatorsOnly, 4)] // the same part still takes the tap
        [InlineData(PathWrongTapBehaviour.JumpToOmmitedPath, 2)] // straight on: 3.2 is early for the jump
        public void EarlyTapFollowsThePartsWrongTapBehaviour(PathWrongTapBehaviour behaviour, int score)
        {
            LevelBase level = Play.Level(3);
            PathPart part = PartEndingAt(level, 3.2f);
            // The private field is set before the run, and RefreshWrongPathBehaviour runs right
            // after so the part's wrongPath and ommitedPath links match the new behaviour.
            part.Set("_pathWrongTapBehaviour", behaviour);
            part.RefreshWrongPathBehaviour(level.LevelPathController);
            PathPart started = null;
            // started ?? p keeps only the first part that starts, so a part reached later cannot
            // overwrite it.
            foreach (PathPart p in new[] { part.wrongPath, part.ommitedPath, part.nextPath }.Where(p => p != null))
                p.OnStarted.AddListener(() => started = started ?? p);
            TestSupport.Press("TapToPlay");
            Play.TapAt(2f);
            Play.To(2.6f);
            // At 2.6 s the indicator is showing; the tap right after it is 0.6 s early for the
            // turn due at 3.2.
            Assert.NotNull(Play.Indicator(1));
            Commands.Tap();
            PathPart expected = behaviour == PathWrongTapBehaviour.JumpToWrongPath ? part.wrongPath
                : behaviour == PathWrongTapBehaviour.JumpToOmmitedPath ? part.ommitedPath : null;
            Assert.Equal(expected, started);
            Assert.Equal(behaviour == PathWrongTapBehaviour.JumpToWrongPath, Play.Indicator(1) != null);
            // The early tap earns nothing: the score is still the 2 from the tap at 2 s.
            Assert.Equal(2, ScoreCounter.instance.Score);
            Play.TapAt(3.2f);
            Play.To(3.5f);
            Assert.Equal(score, ScoreCounter.instance.Score);
            Assert.True(level.Hero.IsLive);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MissedTapTakesTheOmittedPathOrEndsTheRun(bool omittedPath)
        {
            LevelBase level = Play.Level(3);
            PathPart part = PartEndingAt(level, 3.2f);
            if (!omittedPath)
                part.ommitedPath = null;
            TestSupport.Press("TapToPlay");
            Play.TapAt(2f);
            Play.To(3.35f); // the right turn due at 3.2 is late
            Assert.Equal(1, ScoreCounter.instance.Score);
            Assert.Equal(omittedPath, level.Hero.IsLive);
            if (omittedPath)
            {
                Play.To(4.4f); // straight on to the jump
                TestSupport.Near(part.ommitedPath.EndPosition, level.Hero.transform.position, 0.5f);
                Play.TapAt(4.4f);
                Assert.Equal(3, ScoreCounter.instance.Score);
                Assert.Equal(GameState.GAMEPLAY, Play.State);
            }
            else
            {
                Assert.Equal(GameState.PRE_GAME_OVER, Play.State);
                Vector3 lost = level.Hero.transform.position;
                Commands.Wait(0.5f);
                // Half a second after being lost, the hero sits outOfWayVector * 0.5 further on,
                // so it drifts by outOfWayVector each second.
                TestSupport.Near(lost + part.outOfWayVector * 0.5f, level.Hero.transform.position);
                Assert.True(Play.Until(() => Play.State == GameState.GAME_OVER, 2f));
            }
        }

        [Fact]
        public void AutoPlayCompletesTheLastDayWithFullScoreThenNextLevelGoesHome()
        {
            LevelBase level = Play.Level(3);
            TestSupport.Press("TapToPlay");
            level.AutoPlay = true;
            Assert.True(Play.Until(() => Play.State == GameState.LEVEL_COMPLETED));
            Assert.Equal(12, ScoreCounter.instance.Score);
            Assert.Equal(1f, Play.Day(3).Progress);
            Assert.Equal(3, Play.Day(3).StarsCollected);
            Commands.Frame(); // the panel's Start
            TestSupport.Press("NextLevel");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
    }
}
