/*
 * Checks level progress, star thresholds, tap scoring, and the level buttons that unlock from the
 * previous level's progress. Level builds a LevelSettings with stars at 50, 70 and 90 percent.
 * Progress is stored per scene name, so a fresh instance for the same scene reads it back.
 * ScoreCounter.instance turns taps into a score, LevelFinished turns that score into progress, and
 * the buttons read progress to set lock icons, loading and stars.
 */
using System.Collections.Generic;
using Example;
using Levels;
using Levels.Utils;
using UI.City.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Rules
{
    public class ProgressRules
    {
        public ProgressRules() { TestSupport.CleanWorld(); }

        /// <summary>
        /// Each call makes a new instance, with star thresholds given as fractions of full
        /// progress; day defaults to 2 and also builds dayName.
        /// </summary>
        internal static LevelSettings Level(string scene, int day = 2)
        {
            return ScriptableObject.CreateInstance<LevelSettings>().Set("sceneName", scene).Set("dayNumber", day).Set("dayName", "Day " + day)
                .Set("star1Percents", 0.5f).Set("star2Percents", 0.7f).Set("star3Percents", 0.9f);
        }

        [Theory]
        [InlineData(0.3f, 0)]
        [InlineData(0.5f, 1)]
        [InlineData(0.75f, 2)]
        [InlineData(0.9f, 3)]
        public void ProgressGivesStarsByThreshold(float progress, int stars)
        {
            // Progress is written through one instance and read back through another for the same
            // scene.
            Level("Day1").Progress = progress;
            LevelSettings again = Level("Day1");
            Assert.Equal(progress, again.Progress);
            // Thresholds are inclusive: 0.5 gives one star, 0.75 gives two, and 0.9 gives three.
            Assert.Equal(stars, again.StarsCollected);
            // A different scene name keeps its own progress of zero.
            Assert.Equal(0f, Level("Day2").Progress);
        }

        [Fact]
        public void OnlyAHigherProgressIsSaved()
        {
            LevelSettings level = Level("Day1");
            level.Progress = 0.95f;
            // The lower value is ignored, so progress stays 0.95 and the stars stay at three.
            level.Progress = 0.6f;
            Assert.Equal(0.95f, level.Progress);
            Assert.Equal(3, level.StarsCollected);
        }

        [Fact]
        public void ScoreCountsTapsAndNeverGoesBelowZero()
        {
            ScoreCounter score = ScoreCounter.instance;
            // The argument 4 sets the tap count on which the maximum score rests, as the 0.75 in
            // the next test shows.
            score.ResetScore(4);
            var seen = new List<int>();
            // The handler reads Score after each tap has been applied.
            ScoreCounter.TapEvent note = (type, index) => seen.Add(score.Score);
            score.OnTapEvent += note;
            score.RegisterTap(TapType.Late, 0);
            score.RegisterTap(TapType.Perfect, 1);
            score.RegisterTap(TapType.Good, 2);
            score.RegisterTap(TapType.Early, 3);
            score.RegisterTap(TapType.Late, 4);
            score.OnTapEvent -= note;
            // Late from 0 stays at 0, Perfect adds 2, Good adds 1, Early adds nothing, and the
            // second Late takes 1 away, giving 0, 2, 3, 3, 2.
            Assert.Equal(new[] { 0, 2, 3, 3, 2 }, seen);
        }

        [Fact]
        public void FinishedLevelSavesScoreOverMax()
        {
            ScoreCounter score = ScoreCounter.instance;
            score.ResetScore(4);
            // Three Perfect taps give 6 out of a maximum of 4 × 2 = 8, so progress is 0.75, which
            // is two stars.
            for (int i = 0; i < 3; i++) score.RegisterTap(TapType.Perfect, i);
            LevelSettings level = Level("Day1");
            score.LevelFinished(level);
            Assert.True(score.LevelCompleted);
            Assert.Equal(0.75f, level.Progress);
            Assert.Equal(2, level.StarsCollected);
        }

        [Theory]
        [InlineData(0f, true)]
        [InlineData(0.2f, false)]
        public void LevelButtonUnlocksAfterPreviousProgress(float previousProgress, bool locked)
        {
            var loads = new List<string>();
            // Loading Day2 runs this callback, so loads lists every load that happened.
            EngineHost.RegisterScene("Day2", () => loads.Add("Day2"));
            LevelSettings previous = Level("Day1", 1), own = Level("Day2");
            // Zero progress on the previous level keeps this one locked, while any saved progress
            // such as 0.2 unlocks it.
            previous.Progress = previousProgress;
            LevelButton prev = TestSupport.Inactive("prev").AddComponent<LevelButton>().Set("levelSettings", previous);
            GameObject lockIcon = new GameObject("lock");
            LevelButton button = TestSupport.Inactive("button").AddComponent<LevelButton>().Set("levelSettings", own).Set("lockIcon", lockIcon)
                .Set("dayNumer", new GameObject().AddComponent<Text>()).Set("dayName", new GameObject().AddComponent<Text>());
            button.CheckIfLockLevel(prev);
            // LoadLevel is called in both cases, but only the unlocked button may load.
            button.LoadLevel();
            // Waiting one frame lets any deferred load run before the asserts.
            Commands.Wait(1f / 60f);
            Assert.Equal(locked, lockIcon.activeSelf);
            Assert.Equal(locked ? new string[0] : new[] { "Day2" }, loads);
        }

        [Fact]
        public void ButtonWithoutSettingsShowsUnavailableAndLocksTheNext()
        {
            GameObject available = new GameObject("available"), unavailable = new GameObject("unavailable"), lockIcon = new GameObject("lock");
            // Without levelSettings, the button shows its unavailable content once activated.
            LevelButton empty = TestSupport.Inactive("empty").AddComponent<LevelButton>().Set("AvailableContent", available).Set("UnAvailableContent", unavailable);
            empty.gameObject.SetActive(true);
            Assert.True(unavailable.activeSelf && !available.activeSelf);
            LevelButton next = TestSupport.Inactive("next").AddComponent<LevelButton>().Set("levelSettings", Level("Day2")).Set("lockIcon", lockIcon)
                .Set("dayNumer", new GameObject().AddComponent<Text>()).Set("dayName", new GameObject().AddComponent<Text>());
            // A previous button without settings locks the next level.
            next.CheckIfLockLevel(empty);
            Assert.True(lockIcon.activeSelf);
        }

        [Theory]
        [InlineData(0f, true)]
        [InlineData(0.75f, false)]
        public void MapButtonUnlocksAfterPreviousProgressAndShowsStars(float previousProgress, bool locked)
        {
            LevelSettings previous = Level("Day1", 1), own = Level("Day2");
            previous.Progress = previousProgress;
            // Own progress of 0.75 means two stars once the button is unlocked.
            own.Progress = 0.75f;
            var prev = TestSupport.Inactive("prev").AddComponent<LevelMapButton>();
            prev.levelSettings = previous;
            var button = new GameObject("button").AddComponent<LevelMapButton>();
            button.levelSettings = own;
            button.lockIcon = new GameObject("lock");
            button.isPlayableIcon = new GameObject("playable");
            button.isUnplayableIcon = new GameObject("unplayable");
            button.fullStars = Renderers(3);
            button.emptyStars = Renderers(3);
            button.CheckIfLockLevel(prev);
            Assert.Equal(locked, button.isLocked);
            Assert.Equal(locked, button.lockIcon.activeSelf);
            Assert.Equal(!locked, button.isPlayableIcon.activeSelf);
            // Unlocked gives full stars 110 and empty stars 001 for two of three, while locked
            // enables no star renderer.
            Assert.Equal(locked ? "000" : "110", Enabled(button.fullStars));
            Assert.Equal(locked ? "000" : "001", Enabled(button.emptyStars));
        }

        /// <summary>
        /// Renderers start disabled, so only those that CheckIfLockLevel enables show up as 1.
        /// </summary>
        static List<MeshRenderer> Renderers(int count)
        {
            var list = new List<MeshRenderer>();
            for (int i = 0; i < count; i++)
            {
                MeshRenderer r = new GameObject("star").AddComponent<MeshRenderer>();
                r.enabled = false;
                list.Add(r);
            }
            return list;
        }

        static string Enabled(List<MeshRenderer> renderers)
        {
            // Encodes the enabled states, in list order, as a string such as 110.
            return string.Concat(renderers.ConvertAll(r => r.enabled ? "1" : "0"));
        }
    }
}
