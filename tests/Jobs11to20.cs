using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Animations;
using Audio;
using BrateLor.Scripting.Effects;
using BrateLor.Shaders.ImageEffects;
using Core.GameCamera;
using DG.Tweening;
using Example;
using Hero.Collectable;
using Levels;
using Levels.Elements;
using Levels.Elements.ElementsTriggers;
using Levels.Helpers;
using Levels.Helpers.EvraLor;
using Levels.Path;
using Levels.Utils;
using PelviNia.AndroidNativeAudio;
using TapjoyUnity.Internal;
using TapjoyUnity.Internal.UnityCompat;
using Triggers;
using UI.City.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;
using Utils.Audio;
using Utils.Camera;
using Utils.GameObjects;
using Utils.TweenUtils;
using Xunit;
using static Tests.TestSupport;
using Object = UnityEngine.Object;

namespace Tests
{
    public class Jobs11to20
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so CleanWorld runs before each one.
        /// </summary>
        public Jobs11to20() { CleanWorld(); }

        /// <summary>
        /// One frame after the load lets the scene's objects start before FindObjectOfType looks
        /// for the level; auto sets AutoPlay, which plays every tap for the test.
        /// </summary>
        static LevelBase Day(string scene, bool auto = false)
        {
            Game.Start();
            SceneManager.LoadScene(scene);
            Commands.Frame();
            LevelBase level = Find<LevelBase>();
            level.AutoPlay = auto;
            return level;
        }

        static void Play() // TapToPlay and the intro: gameplay time starts
        {
            Press("TapToPlay");
            Commands.Wait(LevelScene.IntroDuration);
        }

        static float Clock => TimeController.instance.GamePlayTime;
        static GameState State => GameController.Instance.CurrentGameState;
        static AudioSource Music => Find<AudioSources>().GetComponent<AudioSource>();

        /// <summary>
        /// The guard stops after 2000 frames if the clock stalls, for example when the game is
        /// paused or over, and the assert then reports the time it stalled at.
        /// </summary>
        static void Until(float gameplayTime)
        {
            for (int guard = 0; Clock < gameplayTime && guard < 2000; guard++)
                Commands.Frame();
            Assert.True(Clock >= gameplayTime, "clock stopped at " + Clock);
        }

        static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
        static T Named<T>(string name) where T : Component => Array.Find(Object.FindObjectsOfType<T>(), c => c.name == name);

        /// <summary>
        /// GetField with NonPublic finds only fields declared on the target's own runtime type, not
        /// private fields of its base classes; a wrong name gives null and so a
        /// NullReferenceException here.
        /// </summary>
        static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        // The game's log (the Android stand-in prints its calls) during the action.
        static string Log(Action action)
        {
            // Console.Out is put back in finally, so a failing assert inside the action does not
            // leave later output captured.
            TextWriter old = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(old); }
            return log.ToString();
        }

        // ANAMusic's players: nothing here loads one, so a test adds what a load would.
        static Dictionary<int, AndroidMediaPlayer> Players =>
            (Dictionary<int, AndroidMediaPlayer>)typeof(ANAMusic).GetField("players", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void Job11_LostHeroFadesZoomsToGameOver_QForcesIt_RestartResets()
        {
            LevelBase level = Day("Day1");
            Transform zoom = CameraHolder.INSTANCE.ScaleContainer;
            Play();
            string log = Log(() => Until(3.2f)); // the tap due at 3 s is missed
            // Missing the tap at 3 s leaves the hero lost and the game in PRE_GAME_OVER, not yet
            // GAME_OVER.
            Assert.True(State == GameState.PRE_GAME_OVER && !level.Hero.IsLive);
            Assert.Contains("currentActivity Call GameOver()", log);
            Commands.Wait(0.5f);
            // 0.5 s into PRE_GAME_OVER, the music is partly faded and the camera partly zoomed,
            // both between their start and end values.
            Assert.InRange(Music.volume, 0.5f, 0.9f);
            Assert.InRange(zoom.localScale.x, 0.3f, 0.95f);
            Commands.Wait(1.6f);
            // After 2.1 s in all, GAME_OVER has been reached with the music silent and the time
            // controller stopped.
            Assert.True(State == GameState.GAME_OVER && Music.volume == 0f && !TimeController.instance.IsPlaying);

            Press("Restart");
            // Restart puts the state back to TAP_TO_PLAY with the clock at 0, the hero alive at
            // its start position and the zoom at 1.
            Assert.True(State == GameState.TAP_TO_PLAY && level.Hero.IsLive && Clock == 0f);
            Assert.Equal(level.startPosition.HeroPos, level.Hero.transform.position);
            Assert.Equal(Vector3.one, zoom.localScale);
            Assert.NotNull(Commands.FindButton("TapToPlay"));
            Play();
            EngineHost.PressKey(KeyCode.Q);
            Commands.Frame();
            // The Q key forces PRE_GAME_OVER even though the hero is still alive, unlike the
            // missed tap above.
            Assert.True(State == GameState.PRE_GAME_OVER && level.Hero.IsLive);
        }

        [Fact]
        public void Job12_PauseFreezesLevelDirectorAudio_ResumeGoesOn_ExitToMenu()
        {
            LevelBase level = Day("Day1");
            GameObject turbo = TurboUI.instance.gameObject;
            Play();
            Until(1f);
            string log = Log(() => Press("Pause"));
            Assert.True(State == GameState.PAUSE && log.Contains("currentActivity Call Pause()"));
            float t = Clock;
            // levelDirector.Time is a double, hence the double bounds checked after resuming.
            double director = level.levelDirector.Time;
            Commands.Wait(1f);
            // A full second of pause moves neither the gameplay clock, the director nor the music,
            // and the turbo UI is hidden.
            Assert.True(Clock == t && level.levelDirector.Time == director && !Music.isPlaying && !turbo.activeSelf);

            log = Log(() => { Press("Resume"); Commands.Wait(0.5f); });
            Assert.True(State == GameState.GAMEPLAY && log.Contains("currentActivity Call Resume()"));
            // Only the 0.5 s waited after Resume counts: t + 0.45 to t + 0.6 leaves room for a
            // frame either way, but not for the paused second.
            Assert.InRange(Clock, t + 0.45f, t + 0.6f);
            Assert.InRange(level.levelDirector.Time, director + 0.45, director + 0.6);
            Assert.InRange(Music.time, t + 0.45f, t + 0.6f);
            Assert.True(Music.isPlaying && turbo.activeSelf);

            log = Log(() => Press("Exit"));
            // level == null uses UnityEngine.Object equality, which reads a destroyed object as
            // null once the scene has changed.
            Assert.True(SceneManager.GetActiveScene().name == "Menu" && level == null);
            Assert.Contains("currentActivity Call Back()", log);
        }

        [Fact]
        public void Job13_SoundtrackSectionsChainWhileCalibrating()
        {
            LevelBase level = Day("Day1");
            LevelSoundtrack soundtrack = Find<LevelSoundtrack>();
            // What loading the four sections would do (a restart releases them): players by id, clip length.
            void Load()
            {
                soundtrack.audioMusicIDList = new List<int> { 10, 11, 12, 13 };
                foreach (int id in soundtrack.audioMusicIDList)
                    Players[id] = new AndroidMediaPlayer(new AndroidJavaObject("Section" + id), id, false);
                soundtrack.Set("androidSoundDuration", 60000f);
            }
            // A private transform of AudioCalibration; its z is expected past 1 once the music
            // plays.
            Transform probe = Get<Transform>(AudioCalibration.Instance, "trans");
            try
            {
                Load();
                string log = Log(() => { Play(); Until(0.5f); });
                Assert.Contains("Section10 Call start()", log);
                Assert.DoesNotContain("Section11", log);
                Assert.True(Music.isPlaying && Music.volume == 1f && probe.position.z > 1f);
                Assert.InRange(Music.time, 0.45f, 0.6f);
                Assert.InRange(level.levelDirector.Time, 0.45, 0.6);
                // Latency and the soundtrack's own gameplay time get loose bounds only; the
                // soundtrack time must trail the clock by at least 0.05 s.
                Assert.InRange(AudioCalibration.RealTimeLatency, 0.001f, 0.5f);
                Assert.InRange(soundtrack.GameplayTime, 0.2f, Clock - 0.05f);

                Press("Restart"); // the run's pending switch goes with it
                Load();
                log = Log(() => { Play(); Until(1.1f); }); // section 0 hands over about 1 s in
                // Split yields two pieces when the marker occurs exactly once; three would mean
                // the handover started the section twice.
                Assert.Equal(2, log.Split("Section11 Call start()").Length); // started once
                Assert.DoesNotContain("Section12", log);
                Assert.False(TurboController.Instance.IsTurboOn);

                Press("Restart");
                Load();
                Play();
                Until(0.5f);
                // The clock keeps running through PRE_GAME_OVER, so Until(1.1) still completes;
                // the assert checks that no section starts after Q.
                log = Log(() => { EngineHost.PressKey(KeyCode.Q); Until(1.1f); }); // no switch after game over
                Assert.DoesNotContain("Section11", log);
            }
            finally
            {
                Players.Clear();
            }
        }

        [Fact]
        public void Job14_TriggersFireOnceOnTimeAndRearmOnRestart()
        {
            Day("Day1", true);
            Trigger box = Find<Trigger>();
            GameObject board = Find<EventsElementTrigger>().gameObject;
            int switches = 0, starts = 0;
            Named<UnityEventElementTrigger>("BackdropSwitch").OnTriggered.AddListener(() => switches++);
            Find<ElementEventSender>().OnStartElement.AddListener(() => starts++);
            Assert.True(Named<TimeTrigger>("ArmBarrier").IsTriggered && box.Enabled); // time 0: fired by the reset

            Play();
            Assert.Equal(1, starts);
            Until(2.9f);
            // Layer 0 before 3 s and 9 after it ties the billboard's events to the 3 s tap.
            Assert.Equal(0, board.layer);
            Until(3.1f); // the billboard's events trigger at the first tap
            Assert.Equal(9, board.layer);
            Until(5.9f);
            // The backdrop switch fires between 5.9 and 6.1 s, and only once through 8 s.
            Assert.Equal(0, switches);
            Until(6.1f);
            Assert.Equal(1, switches);
            Until(8f);
            Assert.True(switches == 1 && !box.Enabled); // the box was spent by the hero

            Press("Restart");
            Assert.True(board.layer == 0 && box.Enabled);
            Play();
            Until(6.1f);
            // The listener added before the first run stays attached, so the second run's switch
            // makes the count 2: triggers fire again after a restart.
            Assert.Equal(2, switches);
        }

        [Fact]
        public void Job14_RocketCameraAndGatePlayOnTheSongClock()
        {
            LevelBase level = Day("Day1", true);
            RocketCubeExplosion rocket = Find<RocketCubeExplosion>();
            Material cube = rocket.CubeRenderer.sharedMaterial;
            CameraHolder cam = CameraHolder.INSTANCE;
            Transform bar = Find<TimeAnimator>().animator.animations[0].target;
            Play();
            Until(3.5f); // the rocket rises from 3 s for 1 s
            // Halfway through the 1 s rise, the rocket is between its start and end heights with
            // the cube still shown.
            Assert.True(rocket.transform.localPosition.y > 1f && rocket.transform.localPosition.y < 14f && rocket.CubeRenderer.enabled);
            Until(4.05f);
            Near(rocket.endPos, rocket.transform.localPosition);
            // At the end of the rise, the cube is hidden and the particle system takes over.
            Assert.True(!rocket.CubeRenderer.enabled && rocket.ps.isPlaying);
            Until(4.7f);
            Assert.Equal(rocket.ExplosionPower, cube.GetFloat("_displacement"));
            Until(5.1f); // the camera trigger at 4 s tweens for 1 s
            Near(new Vector3(1.2f, 1.2f, 1.2f), cam.ScaleContainer.localScale);
            Near(new Vector3(0f, 1f, 0f), cam.OffsetContainer.localPosition);
            // The last argument is the number of decimal places Assert.Equal compares, so 15
            // degrees must match to one decimal.
            Assert.Equal(15f, cam.RotatorContainer.eulerAngles.y, 1);
            Until(9.4f); // the gate's 0.5 s swing ends at its trigger time, 10 s
            Assert.Equal(0f, bar.localEulerAngles.z, 1);
            Until(10.05f);
            Assert.Equal(90f, bar.localEulerAngles.z, 1);

            Press("Restart");
            // Restart returns the rocket to startPos with the cube shown, the displacement at 0
            // and no particles left.
            Assert.True(rocket.transform.localPosition == rocket.startPos && rocket.CubeRenderer.enabled && cube.GetFloat("_displacement") == 0f && rocket.ps.particleCount == 0);
            Assert.Equal(0f, bar.localEulerAngles.z, 1);
            Assert.Equal(Vector3.one, cam.ScaleContainer.localScale);
            level.ContentTimeOffset = 1f; // the gate, like the hero, runs 1 s ahead of the clock
            Play();
            // With the 1 s content offset, the gate reaches 90 degrees by 9.05 s instead of 10.05
            // s.
            Until(9.05f);
            Assert.Equal(90f, bar.localEulerAngles.z, 1);
        }

        [Fact]
        public void Job15_StagesSetMaterialsAndBlendFog_RenderSettingsAnimate()
        {
            LevelBase level = Day("Day1", true);
            Camera cam = GamePlayCamera.Instance.Camera;
            Material road = level.LevelPathController.GetComponentInChildren<MeshRenderer>().sharedMaterial;
            Color ambient = RenderSettings.ambientLight, fog = RenderSettings.fogColor, dawn = new Color(0.5f, 0.5f, 0.5f, 1f);
            Play();
            Until(3f); // Dawn, from 0 s
            Near(dawn, RenderSettings.fogColor);
            Near(dawn, cam.backgroundColor);
            Assert.True(RenderSettings.fogStartDistance == 20f && RenderSettings.fogEndDistance == 80f && cam.farClipPlane == 120f);
            Assert.True(cam.clearFlags == CameraClearFlags.SolidColor && road.GetFloat("_Glossiness") == 0.2f);
            Until(7f); // Noon blends in over 6..8 s
            // Halfway through the 6 to 8 s blend, the far clip lies between 130 and 170, around
            // 150, the midpoint of 120 and 180.
            Assert.InRange(cam.farClipPlane, 130f, 170f);
            // Gloss is already Noon's 0.8 mid-blend: the stage sets material values at once while
            // fog and camera values blend.
            Assert.Equal(0.8f, road.GetFloat("_Glossiness"));
            Near(Color.white, road.GetColor("_Color"));
            Until(8.2f);
            Near(Color.white, RenderSettings.fogColor);
            // Three floats are packed into a Vector3 so one Near call checks fog start, fog end
            // and far clip together.
            Near(new Vector3(30f, 120f, 180f), new Vector3(RenderSettings.fogStartDistance, RenderSettings.fogEndDistance, cam.farClipPlane));
            Near(new Color(1f, 0.9f, 0.7f, 1f), RenderSettings.ambientLight);

            Press("Restart");
            Near(ambient, RenderSettings.ambientLight);
            Near(fog, RenderSettings.fogColor);
        }

        [Fact]
        public void Job16_MidiChannelsFireSparksAndClockPulse()
        {
            Day("Day1", true);
            var configs = Get<MidiNoteParticles.ParticleConfig[]>(Find<MidiNoteParticles>(), "particles");
            configs[0].emmision = configs[0].maxEmmision = 1; // one particle a note
            ParticleSystem sparks = configs[0].particles;
            Transform face = Find<UI.City.Clock>().scaleContent;
            Play();
            Until(2.9f);
            Assert.Equal(6, sparks.particleCount); // channel 2: beats 0, 0.5 .. 2.5
            Assert.Equal(Vector3.one, face.localScale);
            Until(3.05f); // channel 1: the tap at 3 s
            // The tap note on channel 1 pulses the clock face above scale 1.01, and the beat at 3
            // s adds a seventh spark.
            Assert.True(face.localScale.x > 1.01f);
            Assert.Equal(7, sparks.particleCount);
            Until(3.4f);
            Near(Vector3.one, face.localScale);

            Press("Restart");
            Assert.Equal(0, sparks.particleCount);
            Play();
            Until(0.6f);
            // A restart clears the sparks; 0.6 s into the new run, the beats at 0 and 0.5 have
            // made two.
            Assert.Equal(2, sparks.particleCount);
        }

        [Fact]
        public void Job17_BackdropSides_LayerChanger_Coin_TriggerBox()
        {
            Day("Day1", true);
            SidedBackground backdrop = Find<SidedBackground>();
            GameObject side0 = backdrop.sides[0].gameObject, side1 = backdrop.sides[1].gameObject;
            Transform pivot = backdrop.SideChangeAnimation.transform;
            CollectableBase coin = Named<CollectableBase>("Coin0");
            Trigger box = Find<Trigger>();
            Transform barrierArm = box.TrigerableContainer.GetComponent<TransformAnimatorController>().animations[0].target;
            // Side 0 starts on layer 8 and side 1 on layer 9; a side change swaps the two.
            Assert.True(side0.layer == 8 && side1.layer == 9);

            Play();
            Until(1.2f);
            Assert.True(coin.gameObject.activeSelf);
            Assert.Equal(0f, barrierArm.localEulerAngles.z, 1);
            Until(2.2f); // past the coin and the box
            Assert.False(coin.gameObject.activeSelf);
            // Passing the trigger box swings the barrier arm to 80 degrees, and the coin is gone
            // once passed.
            Assert.Equal(80f, barrierArm.localEulerAngles.z, 1);
            Until(6.7f); // side 1 turned in at 6 s
            Assert.Equal(180f, pivot.localEulerAngles.y, 1);
            Assert.True(side0.layer == 9 && side1.layer == 8);
            backdrop.ShowSide(0); // the next change rewinds
            Commands.Wait(0.6f);
            Assert.Equal(0f, pivot.localEulerAngles.y, 1);
            // Showing side 0 again rewinds the pivot to 0 and swaps the layers back.
            Assert.True(side0.layer == 8 && side1.layer == 9);

            // The mask has only bit 3 set (value 8), so EnableElement puts the object on layer 3;
            // DisableElement then gives 9 and RestoreElement 0.
            ElementLayerChanger billboard = Find<ElementLayerChanger>().Set("EnableLayer", (LayerMask)(1 << 3));
            billboard.EnableElement();
            Assert.Equal(3, billboard.gameObject.layer);
            billboard.DisableElement();
            Assert.Equal(9, billboard.gameObject.layer);
            billboard.RestoreElement();
            Assert.Equal(0, billboard.gameObject.layer);
            GameObject sign = new GameObject("Sign") { layer = 5 };
            ElementLayerChanger signChanger = sign.AddComponent<ElementLayerChanger>();
            signChanger.DisableElement();
            signChanger.RestoreElement();
            // A changer added at run time to an object on layer 5 restores 5, so RestoreElement
            // gives back the object's own earlier layer rather than a fixed one.
            Assert.Equal(5, sign.layer);

            backdrop.ShowSide(1); // a restart from side 1 shows side 0 alone
            Commands.Wait(0.6f);
            Press("Restart");
            Assert.True(coin.gameObject.activeSelf && box.Enabled && side0.layer == 8 && side1.layer == 9);
            Counter own = new GameObject("Gate").AddComponent<Counter>(), child = Kit.Obj("Bell", own.transform).AddComponent<Counter>();
            box.TrigerableContainer = own.gameObject;
            Play();
            Until(2.2f);
            // Both the container's Counter and its child's were hit once, so the box triggers
            // every ITrigerable on its container and below it.
            Assert.True(own.count == 1 && child.count == 1);
        }

        class Counter : MonoBehaviour, ITrigerable
        {
            public int count;
            public void TriggerMe(Trigger trigger) { count++; }
        }

        [Fact]
        public void Job18_LocalPosTween_Pool()
        {
            // The object stays inactive while the tween is configured and is activated only
            // afterwards.
            GameObject go = Inactive("Tweened");
            go.transform.localPosition = new Vector3(1f, 0f, 0f);
            LocalPosTween tween = go.AddComponent<LocalPosTween>();
            tween.duration = 1f;
            tween.endPosType = LocalPosTween.EndPosType.ADD;
            tween.endPos = new Vector3(0f, 2f, 0f);
            tween.ease = Ease.Linear;
            go.SetActive(true);
            Commands.Wait(0.5f);
            // Activation alone does not start the tween: half a second later it has not moved.
            Assert.Equal(new Vector3(1f, 0f, 0f), go.transform.localPosition);
            tween.PlayTween();
            Commands.Wait(0.5f);
            // ADD ends at start plus endPos, (1,0,0) + (0,2,0) = (1,2,0); with linear easing over
            // 1 s it is at (1,1,0) after 0.5 s.
            Near(new Vector3(1f, 1f, 0f), go.transform.localPosition, 0.05f);
            tween.StopTween();
            Vector3 held = go.transform.localPosition;
            Commands.Wait(0.5f);
            Assert.Equal(held, go.transform.localPosition);
            tween.PlayTween();
            Commands.Wait(0.6f);
            // After StopTween, PlayTween moves on from the held point and reaches (1,2,0) within
            // the further 0.6 s.
            Near(new Vector3(1f, 2f, 0f), go.transform.localPosition);
            tween.ResetTween();
            Commands.Wait(0.2f);
            // ResetTween puts it back at its start position, and it stays there rather than
            // playing on.
            Assert.Equal(new Vector3(1f, 0f, 0f), go.transform.localPosition);
            GameObject moved = Inactive("ToEnd");
            moved.transform.localPosition = new Vector3(0f, 1f, 0f);
            LocalPosTween toEnd = moved.AddComponent<LocalPosTween>();
            // endPosType is left at its default here; the reset is checked at once, with no wait,
            // after the tween has finished.
            toEnd.endPos = new Vector3(3f, 1f, 0f);
            toEnd.duration = 0.2f;
            moved.SetActive(true);
            toEnd.PlayTween();
            Commands.Wait(0.3f);
            toEnd.ResetTween();
            Assert.Equal(new Vector3(0f, 1f, 0f), moved.transform.localPosition);

            Transform root = new GameObject("Pool").transform;
            GameObjectPoolItem a = Kit.Obj("A", root).AddComponent<GameObjectPoolItem>(), b = Kit.Obj("B", root).AddComponent<GameObjectPoolItem>();
            var pool = new GameObjectPool<GameObjectPoolItem>();
            pool.Init(root);
            // Init turns the children off and moves them to DisableLayer, as item a shows.
            Assert.True(!a.enabled && a.gameObject.layer == GameObjectUtils.DisableLayer);
            // Items come out in reverse child order, B then A, each turned on and moved to
            // EnableLayer.
            Assert.Same(b, pool.GetItem());
            Assert.True(b.enabled && b.gameObject.layer == GameObjectUtils.EnableLayer);
            Assert.Same(a, pool.GetItem());
            // With both items handed out, GetItem makes a new item under the same root.
            GameObjectPoolItem clone = pool.GetItem();
            Assert.True(clone != a && clone != b && clone.transform.parent == root);
            b.ReturnObjectToPool();
            Assert.Same(b, pool.GetItem());
            pool.ClearPoolItems();
            // ClearPoolItems empties ReleasedItems and turns off the items that were out.
            Assert.True(pool.ReleasedItems.Count == 0 && !clone.enabled && !b.enabled);
        }

        [Fact]
        public void Job18_AudioFadesLoops_AnimatedValues_Particles()
        {
            GameObject go = Inactive("Audio");
            AudioSource source = go.AddComponent<AudioSource>();
            AudioSourceController audio = go.AddComponent<AudioSourceController>().Set("audioSource", source);
            go.SetActive(true);
            int faded = 0;
            // The volume falls to 0 over 1 s, about 0.5 after half a second and 0 after 1.5 s, and
            // the callback has run once.
            audio.Play(1f, 0f, () => faded++);
            Commands.Wait(0.5f);
            Assert.InRange(source.volume, 0.4f, 0.6f);
            Commands.Wait(1f);
            Assert.True(source.volume == 0f && faded == 1);
            audio.Play();
            audio.Stop(0.5f, 0f, () => faded++);
            Commands.Wait(0.6f);
            Assert.True(!source.isPlaying && faded == 2);
            audio.Play();
            audio.Stop(0.5f, 0f);
            Commands.Wait(0.6f);
            Assert.False(source.isPlaying);
            audio.PlayLooped(1f, 1.5f, 1); // back to 1 s once, then on past 1.5 s
            Commands.Wait(0.7f);
            // The numbers fit playback from 1 s: the 1.5 s end comes after 0.5 s and playback goes
            // back to 1, reading about 1.2 at 0.7 s; 0.6 s more gives about 1.8, since the one
            // loop is spent.
            Assert.InRange(source.time, 1.1f, 1.3f);
            Commands.Wait(0.6f);
            Assert.True(source.time > 1.5f);

            var v = new AnimatedVector3 { endValue = new Vector3(2f, 0f, 0f), ease = EasingFunction.Ease.Linear };
            v.Init();
            Vector3 value = Vector3.zero;
            v.Play(1f, 0.25f, true);
            // Evaluate's result says whether it moved the value: not during the first 0.2 s, then
            // yes, with x at 0.2, a tenth of the way to 2.
            Assert.False(v.Evaluate(0.2f, ref value));
            Assert.True(v.Evaluate(0.1f, ref value));
            Near(new Vector3(0.2f, 0f, 0f), value);
            v.Evaluate(0.95f, ref value);
            Assert.Equal(v.endValue, value);
            v.Evaluate(0.5f, ref value); // back
            Near(new Vector3(1f, 0f, 0f), value);
            // The return trip ends at zero within 0.6 s more; Evaluate reports true for that last
            // step and false after it.
            Assert.True(v.Evaluate(0.6f, ref value) && value == Vector3.zero && !v.Evaluate(0.1f, ref value));
            var q = new AnimatedQuaternion { startValue = Quaternion.identity, endValue = Quaternion.Euler(0f, 90f, 0f), defaultDuration = 1f };
            q.Init();
            Quaternion turn = Quaternion.identity;
            q.Play();
            q.Evaluate(0.5f, ref turn);
            // With the default 1 s duration, halfway gives 45 of the 90 degrees about y.
            Assert.Equal(45f, turn.eulerAngles.y, 1);
            Assert.True(q.Evaluate(0.6f, ref turn) && turn == q.endValue && !q.Evaluate(0.1f, ref turn));

            ParticlesController fx = new GameObject("Fx").AddComponent<ParticlesController>();
            ParticleSystem p1 = Kit.Obj("P1", fx.transform).AddComponent<ParticleSystem>(), p2 = Kit.Obj("P2", fx.transform).AddComponent<ParticleSystem>();
            fx.Play();
            Assert.True(fx.isPlaying && p1.isPlaying && p2.isPlaying);
            p1.Emit(5);
            fx.Stop();
            Assert.True(!p1.isPlaying && !p2.isPlaying && p1.particleCount == 5);
            fx.Play();
            fx.StopAndClear();
            Assert.True(!fx.isPlaying && !p1.isPlaying && p1.particleCount == 0);
        }

        [Fact]
        public void Job18_Tilt_LowPolyMovers()
        {
            Game.Start();
            MenuAccelerometr clouds = Find<MenuAccelerometr>().Set("offset", new Vector3(20f, 10f, 0f)).Set("Speed", 60f);
            EngineHost.SetAcceleration(new Vector3(0.5f, 0.5f, 0f));
            Commands.Frame();
            Near(new Vector3(10f, 10f, 0f), clouds.transform.localPosition);
            SceneManager.LoadScene("Day1");
            Commands.Frame();
            Transform cam = Find<CameraAccelerometr>().transform;
            Commands.Wait(3f);
            Near(new Vector3(30f, 2.5f, 2.5f), cam.localEulerAngles, 0.1f);
            EngineHost.SetAcceleration(new Vector3(0.5f, -0.5f, 0f)); // settles at -2.5 the short way
            Commands.Wait(3f);
            // -2.5 degrees reads back as 357.5, since Euler angles come out in [0, 360).
            Near(new Vector3(30f, 2.5f, 357.5f), cam.localEulerAngles, 0.1f);

            var movers = new List<Component>();
            foreach (string family in new[] { "Rocks", "Trees", "Vegetation" })
            {
                // Type.GetType with ", Game" looks the class up by name in the assembly called
                // Game, e.g. LowPolyRocks_CameraControl.
                Component Add(string kind) => new GameObject().AddComponent(Type.GetType("LowPoly" + family + "_" + kind + "Control, Game"));
                movers.Add(Add("Camera").Set("cameraMoveSpeed_x", 1f).Set("cameraMoveSpeed_y", 2f).Set("cameraMoveSpeed_z", 3f));
                movers.Add(Add("Clouds").Set("cloudsMoveSpeed_x", 1f).Set("cloudsMoveSpeed_z", 3f));
                movers.Add(Add("Sun").Set("sunRotationSpeed_y", 20f));
            }
            Light fire = new GameObject("Fire").AddComponent<Light>();
            fire.gameObject.AddComponent<LowPolyRocks_FireLightControl>();
            var seen = new HashSet<float>();
            // Each frame, the intensity must stay within 1.5 to 2.5.
            for (int i = 0; i < 60; i++)
            {
                Commands.Frame();
                Assert.InRange(fire.intensity, 1.5f, 2.5f);
                seen.Add(fire.intensity);
            }
            Assert.True(seen.Count > 10, "the fire light flickers");
            // Each family added three movers in the order Camera, Clouds, Sun, so i steps by 3.
            // After the 60 frames, each has gone one second at its speeds, as the numbers fit a
            // 1/60 s step: (1,2,3), then (1,0,3) with the clouds' y speed left at 0, then 20
            // degrees about y.
            for (int i = 0; i < 9; i += 3)
            {
                Near(new Vector3(1f, 2f, 3f), movers[i].transform.position);
                Near(new Vector3(1f, 0f, 3f), movers[i + 1].transform.position);
                Near(new Vector3(0f, 20f, 0f), movers[i + 2].transform.eulerAngles, 0.1f);
            }
        }

        [Fact]
        public void Job19_KeptManager_TapjoyScenes_BackgroundPause_AndroidCalls()
        {
            Game.Start();
            Will_GameManager keeper = Will_GameManager.Instance;
            // The manager exists right after start, the Android binding is installed, and the menu
            // is recorded as the last scene loaded.
            Assert.True(keeper != null && ApiBindingAndroid.installed && UnityDependency.lastLoadedScene.name == "Menu");
            SceneManager.LoadScene("Day1");
            Commands.Frame();
            Assert.True(keeper != null && UnityDependency.activeScene.name == "Day1" && UnityDependency.lastUnloadedScene.name == "Menu");
            Assert.True(UnityDependency.GetActiveScene().buildIndex == 1 && UnityDependency.sceneCount() == 1 && UnityDependency.GetSceneAt(0).name == "Day1");
            SceneManager.LoadScene("Menu");
            Commands.Wait(2f / 60f); // the menu's own copy destroys itself
            // Only the first manager remains, and Instance still points at it.
            Assert.True(Object.FindObjectsOfType<Will_GameManager>().Length == 1 && Will_GameManager.Instance == keeper);

            // The two players differ only in the constructor's last flag; on application pause
            // only the one built with false is queried and paused, and resuming unpauses it.
            AndroidMediaPlayer music = Players[1] = new AndroidMediaPlayer(new AndroidJavaObject("Music"), 1, false);
            AndroidMediaPlayer jingle = Players[2] = new AndroidMediaPlayer(new AndroidJavaObject("Jingle"), 2, true);
            try
            {
                string log = Log(() => EngineHost.SendApplicationPause(true));
                Assert.True(music.IsAllPaused && !jingle.IsAllPaused);
                Assert.True(log.Contains("Music Call isPlaying()") && !log.Contains("Jingle"));
                EngineHost.SendApplicationPause(false);
                Assert.False(music.IsAllPaused);
            }
            finally
            {
                Players.Clear();
            }

            // Each method named here is static and parameterless and is invoked by reflection; its
            // output must end with the matching currentActivity call, with TrimEnd dropping the
            // trailing newline.
            foreach (string name in new[] { "Select", "Play", "PlayGame", "Pause", "Resume", "Restart", "Back", "GameOver" })
                Assert.EndsWith("currentActivity Call " + name + "()", Log(() => typeof(Will_ToAndroid).GetMethod(name).Invoke(null, null)).TrimEnd());
        }

        [Fact]
        public void Job20_LevelEditor_PartRefresh_RoadGenerator()
        {
            LevelBase level = Day("Day1");
            PathController pc = level.LevelPathController;
            PathPart[] parts = pc.GetComponentsInChildren<PathPart>();
            LevelEditor editor = Inactive("Editor").AddComponent<LevelEditor>();
            // At 480 ticks a beat, ticks 960, 1920 and 2880 are beats 2, 4 and 6; at 120 BPM that
            // is 1, 2 and 3 s, and timeOffset adds 0.2. The n=61 note at tick 1000 is not C4 and
            // makes no part.
            editor.MidiFile = new TextAsset("MFile 1 1 480\nMTrk\n960 On ch=1 n=60 v=100\n1000 On ch=1 n=61 v=100\n1920 On ch=1 n=60 v=100\n2880 On ch=1 n=60 v=100\nTrkEnd\n");
            editor.BPM = 120f;
            editor.timeOffset = 0.2f;
            editor.note = Midi.MIDINoteIndex.C4;
            editor.GenerateLevel(); // C4 on beats 2, 4 and 6: 1.2, 2.2 and 3.2 s
            float[] ends = { 1.2f, 2.2f, 3.2f };
            for (int i = 0; i < 3; i++)
            {
                // Each part starts where the one before ends, the first at 0, and tap i ends it.
                Assert.Equal(i == 0 ? 0f : ends[i - 1], parts[i].PathStartTime, 4);
                Assert.Equal(ends[i], parts[i].PathEndTime, 4);
                Assert.Equal(ends[i], level.GetTapTime(i).Value.time, 4);
                Assert.Equal(i, parts[i].TapIndex);
            }
            Assert.Null(level.GetTapTime(3));

            PathPart right = parts[1].Set("_pathWrongTapBehaviour", PathWrongTapBehaviour.JumpToWrongPath);
            right.RefreshFromEditor();
            Assert.Equal("Right 1.2", right.name);
            Assert.Equal("Hints/Left_R", right.hintSprite.name);
            PathPart copy = right.wrongPath;
            Assert.True(copy.transform.parent == pc.wrongPathsContainer && copy.wrongPath == right);
            // JumpToWrongPath builds a copy under wrongPathsContainer that links back to the part,
            // with every renderer using wrongPathMat.
            Assert.All(copy.GetComponentsInChildren<MeshRenderer>(), r => Assert.Same(pc.wrongPathMat, r.sharedMaterial));
            right.Set("_pathWrongTapBehaviour", PathWrongTapBehaviour.CloseIndicatorsOnly).RefreshFromEditor();
            // CloseIndicatorsOnly drops the link and destroys the copy, which Unity-style equality
            // then reads as null.
            Assert.True(right.wrongPath == null && copy == null);

            CityRoadGenerator roads = Inactive("Roads").AddComponent<CityRoadGenerator>();
            // A leftover child is added first; a child count equal to the part count after
            // Generate shows it was cleared.
            Kit.Obj("OldPiece", roads.transform);
            roads.path = pc;
            roads.prefab = Inactive("RoadPiece");
            roads.prefab.transform.localScale = new Vector3(2f, 1f, 1f);
            roads.EndPosLocalOffset = new Vector3(0f, 0f, 1f);
            roads.BodyScaller = 0.5f;
            roads.Generate();
            Assert.Equal(parts.Length, roads.transform.childCount);
            for (int i = 0; i < parts.Length; i++)
            {
                Transform piece = roads.transform.GetChild(i);
                Near(parts[i].transform.TransformPoint(roads.EndPosLocalOffset), piece.position);
                Assert.Equal(parts[i].transform.rotation, piece.rotation);
                // Each piece keeps the prefab's x and y scale and takes z from the part's Distance
                // times BodyScaller, 0.5.
                Assert.Equal(new Vector3(2f, 1f, parts[i].Distance * 0.5f), piece.localScale);
            }
        }

        class Effect : IEBase
        {
            public Material Mat => material;
            public Camera Cam => camera;
            public Shader Uses { set { shader = value; } }
        }

        [Fact]
        public void Job20_CubeWall_MeshMergerGizmos_Lut_ImageEffect()
        {
            CubeWalCreator wall = new GameObject("Wall").AddComponent<CubeWalCreator>();
            GameObject slab = Kit.Obj("Slab", wall.transform);
            slab.transform.localScale = new Vector3(2f, 2f, 2f);
            Kit.Obj("Bolt", slab.transform); // goes with its platform
            wall.Generate();
            var corners = new HashSet<Vector2>();
            foreach (Transform c in wall.transform)
                Assert.True(c.localScale == Vector3.one && c.position.x >= -0.5f && c.position.x <= 0f && corners.Add(new Vector2(c.position.y, c.position.z))
                    && Mathf.Abs(c.position.y) == 0.5f && Mathf.Abs(c.position.z) == 0.5f);
            // corners.Add inside the assert fails on a repeated (y, z) pair, so a count of four
            // means four cubes, one at each (±0.5, ±0.5) corner.
            Assert.Equal(4, corners.Count);

            MeshMergerVisualization.DeleteChunks();
            MeshMergerVisualization.AddChunk(new Vector4(4f, 0f, 2f, 0f), 4);
            MeshMergerVisualization viz = Inactive("Viz").AddComponent<MeshMergerVisualization>();
            MethodInfo draw = typeof(MeshMergerVisualization).GetMethod("OnDrawGizmosSelected", BindingFlags.Instance | BindingFlags.NonPublic);
            draw.Invoke(viz, null);
            Near(new Color(0f, 0f, 1f, 1f), Gizmos.color); // the top group is blue
            MeshMergerVisualization.SwapColour();
            draw.Invoke(viz, null);
            MeshMergerVisualization.SwapColour();
            // A draw between the two SwapColour calls paints red; the second call swaps the
            // colours back.
            Near(new Color(1f, 0f, 0f, 1f), Gizmos.color);
            viz.gameObject.SetActive(true);
            Commands.Frame();
            Assert.True(viz == null); // gone at run time

            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            Texture2D lut = null;
            CreateLUT.fromGradient(4, gradient, ref lut);
            Assert.Equal(4, lut.width);
            // Four pixels along the gradient at i/3: 0, 1/3, 2/3 and 1, from black to white.
            for (int i = 0; i < 4; i++)
                Near(Color.Lerp(Color.black, Color.white, i / 3f), lut.GetPixel(i, 0));
            Texture2D old = lut;
            CreateLUT.fromAnimationCurve(3, new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(1f, 0.8f)), ref lut);
            Commands.Frame();
            // The frame comes before the check because the replaced texture reads as null only
            // after it.
            Assert.True(old == null && lut.width == 3);
            Assert.Equal(new Color(0f, 0f, 0f, 0.2f), lut.GetPixel(0, 0));
            Assert.Equal(new Color(0f, 0f, 0f, 0.8f), lut.GetPixel(2, 0));

            GameObject go = Inactive("EffectCamera");
            Camera camera = go.AddComponent<Camera>();
            Effect effect = go.AddComponent<Effect>();
            go.SetActive(true);
            effect.Uses = Shader.Find("Hidden/Effect");
            Material mat = effect.Mat;
            // The material is built on first access with the assigned shader, hidden and unsaved,
            // and the same instance comes back on the next access.
            Assert.True(mat.shader.name == "Hidden/Effect" && mat.hideFlags == HideFlags.HideAndDontSave && effect.Mat == mat && effect.Cam == camera);
            go.SetActive(false); // the material goes with the effect
            // Disabling destroys the material; reading Mat again builds a fresh one.
            Assert.True(mat == null && effect.Mat != null);
        }
    }
}
