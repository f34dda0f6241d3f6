/*
 * Drives the game through its real scenes, input and frame stepping to check what each job's
 * feature does on screen. The static Play class starts from a clean world, writes saved day
 * progress, starts the game at the menu, clicks map markers and steps frames until a condition or
 * gameplay time is reached. Jobs1to10 builds every test on Play.Menu or Play.Level, so each test
 * opens on its own fresh world. Taps are placed by gameplay time through To, so route, indicator
 * and clock checks depend on the frame landing close to the requested second.
 */
using System;
using System.Linq;
using Example;
using Hero.Character;
using Levels;
using Levels.Path;
using Levels.Utils;
using UI.City;
using UI.City.Indicators;
using UI.City.Menu;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;
using Utils.Camera;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The game as the program drives it: the menu, a day opened by its marker, frames, taps, buttons.</summary>
    internal static class Play
    {
        /// <summary>
        /// Screen points of the three day markers, indexed by day minus one in Marker; a day above
        /// 3 throws IndexOutOfRangeException.
        /// </summary>
        static readonly Vector2[] Markers = { new Vector2(540f, 461f), new Vector2(789f, 960f), new Vector2(374f, 1459f) };

        /// <summary>
        /// Loads the day's settings asset from the Resources path "Levels/Day" plus the number;
        /// tests write Progress on it before the game starts and read Progress and StarsCollected
        /// back after a day ends.
        /// </summary>
        public static LevelSettings Day(int day) { return Resources.Load<LevelSettings>("Levels/Day" + day); }

        /// <summary>A clean world, the days played to the given progress, the game started at the menu.</summary>
        public static void Menu(params float[] progress)
        {
            TestSupport.CleanWorld();
            // progress[i] is written to day i + 1, so Menu(0.75f) sets only day 1 and Menu() with
            // no arguments sets no day.
            for (int i = 0; i < progress.Length; i++)
                Day(i + 1).Progress = progress[i];
            Game.Start();
            Commands.Frame(); // the menu's Start
        }

        /// <summary>
        /// Clicks the marker's screen point; day is 1-based.
        /// </summary>
        public static void Marker(int day) { Commands.Click(Markers[day - 1].x, Markers[day - 1].y); }

        /// <summary>The day opened from the map (the days before it played), waiting in TAP_TO_PLAY.</summary>
        public static LevelBase Level(int day)
        {
            // Every earlier day gets 0.5 progress, which Job02 shows is enough to unlock the next
            // one; for day 1 the array is empty and no progress is set.
            Menu(Enumerable.Repeat(0.5f, day - 1).ToArray());
            // The first click selects the marker and the second click on the same marker loads its
            // scene, as Job02 checks.
            Marker(day);
            Marker(day);
            Assert.Equal("Day" + day, SceneManager.GetActiveScene().name);
            return Object.FindObjectOfType<LevelBase>();
        }

        public static GameState State { get { return GameController.Instance.CurrentGameState; } }

        public static float Clock { get { return TimeController.instance.GamePlayTime; } }

        /// <summary>Frames until the condition holds (false after that many seconds).</summary>
        public static bool Until(Func<bool> done, float seconds = 20f)
        {
            // The frame budget is seconds divided by the frame time, rounded; at 20 seconds and a
            // 0.02 frame time that is 1000 frames. The condition is tested before each frame, so a
            // condition that already holds returns true without stepping, and a budget that rounds
            // to 0 returns false at once.
            for (int n = Mathf.RoundToInt(seconds / Game.FrameTime); !done(); n--)
            {
                if (n == 0) return false;
                Commands.Frame();
            }
            return true;
        }

        /// <summary>Frames until the next frame runs at gameplay time t (within half a frame).</summary>
        public static void To(float t)
        {
            // Clock moves by one frame time per frame, so the first value reaching t - 1.5 frames
            // lies below t - 0.5 frames, and the next frame runs between t - 0.5 and t + 0.5
            // frames. With t = 3 and a 0.02 frame time it stops once Clock reaches 2.97. The
            // assertion fails with the target time in its message if that is not reached within
            // Until's default 20 seconds.
            Assert.True(Until(() => Clock >= t - 1.5f * Game.FrameTime), "gameplay time " + t);
        }

        /// <summary>A tap (a click at the screen centre) whose press frame runs at gameplay time t.</summary>
        public static void TapAt(float t)
        {
            To(t);
            // The tap is issued after positioning, so its press lands on the frame that runs at t.
            Commands.Tap();
        }

        /// <summary>The active tap indicator of that tap index, or null.</summary>
        public static TapIndicator Indicator(int tapIndex)
        {
            // FindObjectsOfType skips inactive objects, so an indicator that has been hidden or
            // destroyed gives null, which Job08 relies on.
            return Object.FindObjectsOfType<TapIndicator>().FirstOrDefault(i => i.TapIndex == tapIndex);
        }

        /// <summary>A descendant by name, inactive ones too.</summary>
        public static Transform Find(Transform root, string name)
        {
            // Depth-first in child order: the root itself is checked first and the first match
            // wins. GetChild also walks inactive children, which lets Job03 read locked items'
            // hidden parts.
            if (root.name == name) return root;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform t = Find(root.GetChild(i), name);
                if (t != null) return t;
            }
            return null;
        }

        public static Transform Find(string name)
        {
            // Unlike the overload above, this sees only active objects, and First throws when no
            // active Transform has the name.
            return Object.FindObjectsOfType<Transform>().First(t => t.name == name);
        }
    }

    public class Jobs1to10
    {
        static LevelMapButton MapButton(int day)
        {
            // Single throws if no button or more than one button has that day number.
            return Object.FindObjectsOfType<LevelMapButton>().Single(b => b.levelSettings.DayNumber == day);
        }

        static bool[] On(System.Collections.Generic.IEnumerable<Renderer> items)
        {
            // Copies the enabled flags in order so they can be compared with an expected array by
            // Assert.Equal.
            return items.Select(r => r.enabled).ToArray();
        }

        [Fact]
        public void Job01_MapUnlocksTheDayAfterAPlayedOneAndShowsItsStars()
        {
            Play.Menu(0.75f);
            LevelMapButton day1 = MapButton(1), day2 = MapButton(2), day3 = MapButton(3);
            Assert.False(day2.isLocked);
            Assert.True(day2.isPlayableIcon.activeSelf && !day2.lockIcon.activeSelf && !day2.isUnplayableIcon.activeSelf);
            Assert.True(day3.isLocked);
            Assert.True(!day3.isPlayableIcon.activeSelf && day3.lockIcon.activeSelf && day3.isUnplayableIcon.activeSelf);
            // 0.75 progress shows two of three full stars; Job10 reaches the same two stars from 6
            // good taps of 8.
            Assert.Equal(new[] { true, true, false }, On(day1.fullStars));
            Assert.Equal(new[] { false, false, true }, On(day1.emptyStars));
            Assert.Equal(new[] { false, false, false }, On(day2.fullStars));
            Assert.Equal(new[] { true, true, true }, On(day2.emptyStars));
            // A locked day shows neither full nor empty stars.
            Assert.Equal(new[] { false, false, false }, On(day3.emptyStars));
            LevelMapController map = Object.FindObjectOfType<LevelMapController>();
            // With days 1 and 2 open, the first path is shown unlocked and the second is shown
            // locked.
            Assert.Equal(new[] { false, true }, map.lockedPaths.Select(p => p.activeSelf));
            Assert.Equal(new[] { true, false }, map.unlockedPaths.Select(p => p.activeSelf));
            Assert.False(Play.Day(1).IsUnlocked); // progress is not kept under the unlock flag
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Job02_MarkerClicksSelectPulseAndLoad(bool viaHint)
        {
            Play.Menu(0.5f);
            LevelMapButton day1 = MapButton(1), day2 = MapButton(2), day3 = MapButton(3);
            LevelMapController map = Object.FindObjectOfType<LevelMapController>();
            Play.Marker(1);
            // Half a second lets the play button slide fully to its show position.
            Commands.Wait(0.5f);
            Assert.True(day1.isHighlighted && day1.marker.activeSelf && day1.markerHiglight.activeSelf);
            Assert.Equal(map.buttonUiShowPos, map.playButton.transform.localPosition);

            Play.Marker(3); // locked: the ring shows, the play button leaves, day 1 deselects
            Assert.True(day3.isHighlighted && day3.markerHiglight.activeSelf && !day3.marker.activeSelf);
            Assert.False(day1.isHighlighted || day1.marker.activeSelf || day1.markerHiglight.activeSelf);
            Commands.Wait(0.5f);
            Assert.Equal(map.buttonUiHidePos, map.playButton.transform.localPosition);
            Play.Marker(3); // a second click on a locked day only pulses
            // A scale above 1.2 shows the ring is mid-pulse, while the scene stays Menu because
            // the day is locked.
            Assert.True(day3.markerHiglight.transform.localScale.x > 1.2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            Play.Marker(2);
            // Selecting day 2 moves the selection off day 3.
            Assert.True(day2.isHighlighted && !day3.isHighlighted);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            if (viaHint)
                TestSupport.Press("Hint");
            else
                Play.Marker(2);
            Assert.Equal("Day2", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Job02_DragSlidesTheMapCameraNorth()
        {
            Play.Menu();
            Transform cam = Object.FindObjectOfType<MenuCamera>().transform;
            Commands.Drag(540f, 1500f, 540f); // half the screen down: the slider goes to 0.75
            Commands.Wait(0.2f);
            // The camera ends 6 units along local z after the drag.
            Assert.Equal(new Vector3(0f, 0f, 6f), cam.localPosition);
        }

        [Fact]
        public void Job03_LevelListSlidesRemembersItsPageAndLoadsUnlockedDays()
        {
            Play.Menu(0.75f);
            Transform list = Object.FindObjectOfType<LevelButtonsView>().transform;
            Assert.Equal(0f, list.localPosition.x);
            Assert.False(Commands.FindButton("Prev").interactable);
            TestSupport.Press("Next");
            TestSupport.Press("Next");
            Commands.Wait(0.5f);
            // Each page is 1200 units wide: two Next presses reach the third page at -2400, where
            // Next is disabled; the position is compared to 2 decimal places.
            Assert.Equal(-2400f, list.localPosition.x, 2);
            Assert.False(Commands.FindButton("Next").interactable);
            TestSupport.Press("Prev");
            Commands.Wait(0.5f);
            Assert.Equal(-1200f, list.localPosition.x, 2);

            Transform day1 = Play.Find("Level1"), day2 = Play.Find("Level2"), day3 = Play.Find("Level3");
            Assert.Equal(new[] { true, true, false }, new[] { "Star1", "Star2", "Star3" }.Select(s => Play.Find(day1, s).GetComponent<Image>().enabled));
            Assert.Equal("Day 1", Play.Find(day1, "DayName").GetComponent<Text>().text);
            Assert.Equal("2", Play.Find(day2, "DayNumber").GetComponent<Text>().text);
            Assert.False(Play.Find(day2, "Lock").gameObject.activeSelf);
            // A locked day shows an empty number, its lock and a name at half alpha.
            Assert.Equal("", Play.Find(day3, "DayNumber").GetComponent<Text>().text);
            Assert.True(Play.Find(day3, "Lock").gameObject.activeSelf);
            Assert.Equal(0.5f, Play.Find(day3, "DayName").GetComponent<Text>().color.a);

            Game.Start(); // the list opens on the page seen last
            Assert.Equal(-1200f, Object.FindObjectOfType<LevelButtonsView>().transform.localPosition.x);
            // Pressing the locked day 3 does nothing, so the scene stays Menu, while the unlocked
            // day 2 loads at once.
            TestSupport.Press("Level3");
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            TestSupport.Press("Level2");
            Assert.Equal("Day2", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Job04_AvatarButtonSelectsItsChangerOnly()
        {
            Play.Menu();
            CharacterAvatarChanger[] changers = Object.FindObjectsOfType<CharacterAvatarChanger>();
            // Pressing Girl and then Robot checks that the earlier choice is deselected and only
            // the Robot changer stays marked.
            TestSupport.Press("AvatarGirl");
            TestSupport.Press("AvatarRobot");
            Assert.Equal(CharacterAvatarType.Robot, UserCharacterAvatar.instance.AvatarType);
            Assert.Equal(new[] { CharacterAvatarType.Robot }, changers.Where(c => c.selected.enabled).Select(c => c.typeToChange));
        }

        [Fact]
        public void Job05_MenuCameraMovesToThePresetOfEachState()
        {
            Play.Menu();
            MenuCamera cam = Object.FindObjectOfType<MenuCamera>();
            // The state is set directly, with no level loaded, to check the TAP_TO_PLAY preset of
            // local z -6 and half scale.
            GameController.Instance.SetGameState(GameState.TAP_TO_PLAY);
            Commands.Wait(0.5f);
            Assert.Equal(new Vector3(0f, 0f, -6f), cam.transform.localPosition);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), cam.ScaleContainer.localScale);
            GameController.Instance.SetGameState(GameState.PAUSE); // no preset: stays
            Commands.Wait(0.5f);
            Assert.Equal(new Vector3(0f, 0f, -6f), cam.transform.localPosition);

            // MENU comes with leaving a level; the new menu's camera, put off its preset as it loads, goes back.
            Play.Level(1);
            // Moves the new menu camera to Vector3.one as its scene loads; the handler is removed
            // right after Exit so later loads are not changed.
            UnityAction<Scene, LoadSceneMode> offPreset = (scene, mode) => Object.FindObjectOfType<MenuCamera>().transform.localPosition = Vector3.one;
            SceneManager.sceneLoaded += offPreset;
            TestSupport.Press("TapToPlay");
            TestSupport.Press("Pause");
            TestSupport.Press("Exit");
            SceneManager.sceneLoaded -= offPreset;
            Assert.Equal(GameState.MENU, Play.State);
            cam = Object.FindObjectOfType<MenuCamera>();
            Commands.Wait(0.5f);
            // The MENU preset puts the camera back at the origin within half a second.
            Assert.Equal(Vector3.zero, cam.transform.localPosition);
        }

        [Fact]
        public void Job06_TapToPlayRunsTheIntroThenGameplayTimeCounts()
        {
            LevelBase level = Play.Level(1);
            StartScene intro = Object.FindObjectOfType<StartScene>();
            Assert.Equal(GameState.TAP_TO_PLAY, Play.State);
            // The hero starts at (0, 0.5, 0) before the tap.
            Assert.Equal(new Vector3(0f, 0.5f, 0f), level.Hero.transform.position);
            Assert.True(intro.Phone.enabled && !intro.Boss.enabled);
            TestSupport.Press("TapToPlay");
            Assert.Null(Commands.FindButton("TapToPlay"));
            Assert.True(intro.Boss.enabled && !intro.Phone.enabled);
            // 1.45 seconds after the tap the intro still holds TAP_TO_PLAY with the clock at 0,
            // and GAMEPLAY must follow within the next 0.1 seconds.
            Commands.Wait(1.45f);
            Assert.Equal(GameState.TAP_TO_PLAY, Play.State);
            Assert.Equal(0f, Play.Clock);
            Assert.True(Play.Until(() => Play.State == GameState.GAMEPLAY, 0.1f));
            Commands.Wait(1f);
            Assert.Equal(1f, Play.Clock, 2);
            Assert.Equal(6f, level.Hero.transform.position.z, 0); // 6 units a second
        }

        [Fact]
        public void Job07_TapsOnTimeTakeTheHeroAlongTheRoute()
        {
            LevelBase level = Play.Level(1);
            TestSupport.Press("TapToPlay");
            // Trace at 6 units a second from z 0: by 3 s z is 18; the right turn then runs 2 s in
            // x to (12, 18); the left turn runs 2 s in z to (12, 30); the stop holds there from 7
            // to 8 s; and going again for 3.9 s gives z near 53.4, inside 49 to 54.
            Play.TapAt(3f); // right
            Play.To(5f);
            TestSupport.Near(new Vector3(12f, 0.5f, 18f), level.Hero.transform.position, 0.1f);
            Play.TapAt(5f); // left
            Play.To(7f);
            TestSupport.Near(new Vector3(12f, 0.5f, 30f), level.Hero.transform.position, 0.1f);
            Play.TapAt(7f); // stop
            Play.To(8f);
            TestSupport.Near(new Vector3(12f, 0.5f, 30f), level.Hero.transform.position, 0.1f);
            Play.TapAt(8f); // go
            Play.To(11.9f);
            Assert.True(level.Hero.IsLive);
            Assert.Equal(8, ScoreCounter.instance.Score);
            Assert.InRange(level.Hero.transform.position.z, 49f, 54f);
            PathPart stop = new GameObject("Stop").AddComponent<PathPart>(); // no end point: it stays where it starts
            stop.pathType = PathType.Stop;
            stop.SetEndTime(2f);
            // Halfway through its time, the stop part looks at the point where it started.
            Assert.Equal(stop.StartPosition, stop.GetLookAtPos(1f));
        }

        [Fact]
        public void Job08_IndicatorsQueueShowProgressColourAndHide()
        {
            LevelBase level = Play.Level(1);
            TestSupport.Press("TapToPlay");
            Play.To(2.25f); // half way from queueing (1.5 s ahead) to the tap at 3
            TapIndicator right = Play.Indicator(0);
            TapIndicatorHint turn = right.GetComponentInChildren<TapIndicatorHint>();
            Assert.Equal("TurnQueue", right.transform.parent.name);
            // The queued right-turn arrow sits between 70 and 80 on local x with its image shown,
            // while the traffic-light circle stays hidden.
            Assert.InRange(turn.RightIndicator.localPosition.x, 70f, 80f);
            Assert.True(turn.RightIndicator.GetComponent<Image>().enabled);
            Assert.False(right.GetComponentInChildren<TapLightIndicatorHint>().circle.GetComponent<Image>().enabled);
            Play.TapAt(3f);
            // A tapped indicator is removed at once, so no active indicator with index 0 remains.
            Assert.Null(Play.Indicator(0));
            TurnIndicatorsQueue turns = Object.FindObjectOfType<TurnIndicatorsQueue>();
            Assert.Equal(turns.tapEffect.PerfectColor, turns.tapEffect.GetComponent<ParticleSystem>().main.startColor.color);
            // The perfect tap emits one particle in the effect's perfect colour.
            Assert.Equal(1, turns.tapEffect.GetComponent<ParticleSystem>().particleCount);
            Assert.True(turns.tapIndicator.color.r < 0.3f, turns.tapIndicator.color.ToString()); // perfect cyan fading back to white

            Play.TapAt(5f);
            Play.To(6.25f);
            // Index 2 is the third tap of the day, the stop at 7 s; indices 0 and 1 were the turns
            // at 3 and 5 s.
            TapIndicator stop = Play.Indicator(2);
            TrafficLightsIndicatorQueue lights = Object.FindObjectOfType<TrafficLightsIndicatorQueue>();
            Assert.Equal(lights.StopPos.localPosition, stop.transform.localPosition);
            // At 6.25 s, between queueing and the stop, the circle's x scale is 1.5 to one decimal
            // place.
            Assert.Equal(1.5f, stop.GetComponentInChildren<TapLightIndicatorHint>().circle.localScale.x, 1);
            Play.To(7.05f); // the stop passes untapped
            Assert.Null(Play.Indicator(2));
            // The result of Until is not asserted; the check that follows needs the hero to have
            // died from the missed stop.
            Play.Until(() => !level.Hero.IsLive); // late
            Assert.True(lights.tapIndicator.color.g < 0.2f, lights.tapIndicator.color.ToString());
        }

        [Fact]
        public void Job09_ClockFillsTurnsItsHandLightsStarsAndPulsesOnTaps()
        {
            Play.Level(1);
            Clock clock = Object.FindObjectOfType<Clock>();
            // Before play the first star is placed at -180 degrees on the face.
            Assert.Equal(Quaternion.Euler(0f, 0f, -180f), clock.stars[0].transform.localRotation);
            TestSupport.Press("TapToPlay");
            Play.TapAt(3f);
            // At the tap at 3 s the face is a quarter filled and the hand stands at -90 degrees, a
            // quarter of a turn, with the first star still unlit.
            Assert.Equal(0.25f, clock.scoreBackground.fillAmount);
            Assert.Equal(Quaternion.Euler(0f, 0f, -90f), clock.clockIndicator.localRotation);
            Assert.False(clock.stars[0].star.enabled);
            Play.To(3.08f); // the channel 1 note at the tap swells the face
            Assert.True(clock.scaleContent.localScale.x > 1.05f);
            Play.To(3.5f);
            Assert.Equal(Vector3.one, clock.scaleContent.localScale);
            Play.TapAt(5f);
            // After the tap at 5 s only the first star is lit, and its content is scaled to 1.3.
            Assert.Equal(new[] { true, false, false }, clock.stars.Select(s => s.star.enabled));
            Assert.Equal(new Vector3(1.3f, 1.3f, 1.3f), clock.stars[0].content.localScale);
        }

        [Fact]
        public void Job10_CompletedDaySavesStarsFliesTheCameraAndOffersTheNextDay()
        {
            Play.Level(1);
            // No NextLevel button exists until the day has been completed.
            Assert.Null(Commands.FindButton("NextLevel"));
            TestSupport.Press("TapToPlay");
            Play.TapAt(3f);
            Play.TapAt(5f);
            // Taps 75 milliseconds after 7 and 8 s still count as good, giving 6 of 8.
            Play.TapAt(7.075f); // good
            Play.TapAt(8.075f); // good: 6 of 8
            Assert.True(Play.Until(() => Play.State == GameState.LEVEL_COMPLETED));
            // 6 of 8 is saved as 0.75 progress, which gives 2 stars.
            Assert.Equal(0.75f, Play.Day(1).Progress);
            Assert.Equal(2, Play.Day(1).StarsCollected);
            GameOverStars stars = Object.FindObjectOfType<GameOverStars>();
            Assert.Equal(new[] { true, true, false }, stars.stars.Select(s => s.enabled));
            Vector3 cam = Camera.main.transform.position;
            // At 2.9 s after completion the state is still LEVEL_COMPLETED and the main camera has
            // moved over a unit; 0.2 s later the state is GAME_OVER.
            Commands.Wait(2.9f);
            Assert.Equal(GameState.LEVEL_COMPLETED, Play.State);
            Assert.True(Vector3.Distance(cam, Camera.main.transform.position) > 1f);
            Commands.Wait(0.2f);
            Assert.Equal(GameState.GAME_OVER, Play.State);
            TestSupport.Press("NextLevel");
            Assert.Equal("Day2", SceneManager.GetActiveScene().name);
        }
    }
}
