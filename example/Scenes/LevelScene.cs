using System.Collections.Generic;
using System.Text;
using Animations;
using Audio;
using Core.GameCamera;
using DG.Tweening;
using Hero.Collectable;
using Levels;
using Levels.Elements;
using Levels.Elements.ElementsTriggers;
using Levels.Helpers;
using Levels.Helpers.EvraLor;
using Levels.Path;
using Levels.Utils;
using Triggers;
using UI.City;
using UI.City.Indicators;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Camera;
using Utils.MaterialUtils;
using Utils.Properties;
using Utils.RenderSettingsUtils;
using static Example.Kit;

namespace Example
{
	/// <summary>One stretch of a level's route; Tap means the player taps when it begins.</summary>
	public struct Seg
	{
		public PathType Type;
		public float Duration;
		public bool Tap;
		/// <summary>A missed or early tap here takes a straight omitted path instead.</summary>
		public bool Omit;
	}

	/// <summary>A day: its scene name, the hero's speed and its route, start to end.</summary>
	public class LevelSpec
	{
		public string Scene;
		public float Speed;
		public Seg[] Route;

		public LevelSpec(string scene, float speed, params Seg[] route)
		{
			Scene = scene;
			Speed = speed;
			Route = route;
		}

		/// <summary>Gameplay times (seconds after the intro) at which a tap is due.</summary>
		public float[] TapTimes
		{
			get
			{
				var taps = new List<float>();
				float t = 0f;
				foreach (Seg s in Route)
				{
					if (s.Tap)
						taps.Add(t);
					t += s.Duration;
				}
				return taps.ToArray();
			}
		}

		public float EndTime
		{
			get
			{
				float t = 0f;
				foreach (Seg s in Route)
					t += s.Duration;
				return t;
			}
		}
	}

	/// <summary>
	/// A level scene ("Day1".."Day3"): camera rig, the level with its route, hero, music, tap
	/// indicators, score clock, intro and finish, timed elements, and the HUD buttons.
	/// </summary>
	public static class LevelScene
	{
		/// <summary>Seconds from the TapToPlay button to gameplay time 0 (the intro).</summary>
		public const float IntroDuration = 1.5f;

		public static readonly LevelSpec Day1 = new LevelSpec("Day1", 6f,
			S(PathType.Normal, 3f, false), S(PathType.Right, 2f), S(PathType.Left, 2f), S(PathType.Stop, 1f),
			S(PathType.Go, 2f), S(PathType.Ending, 2f, false));

		public static readonly LevelSpec Day2 = new LevelSpec("Day2", 7f,
			S(PathType.Ready, 1f, false), S(PathType.Go, 2f), S(PathType.Left, 1.5f), S(PathType.Right, 1.5f),
			S(PathType.Jump, 1.5f), S(PathType.Normal, 1f, false), S(PathType.Stop, 1f), S(PathType.Go, 1.5f),
			S(PathType.Ending, 2f, false));

		public static readonly LevelSpec Day3 = new LevelSpec("Day3", 8f,
			S(PathType.Normal, 2f, false), S(PathType.Left, 1.2f), S(PathType.Right, 1.2f, true, true),
			S(PathType.Jump, 1.2f), S(PathType.Left, 1.2f), S(PathType.Stop, 0.6f), S(PathType.Stoped, 0.6f, false),
			S(PathType.Go, 1.2f), S(PathType.Ending, 2f, false));

		static Seg S(PathType type, float duration, bool tap = true, bool omit = false)
		{
			return new Seg { Type = type, Duration = duration, Tap = tap, Omit = omit };
		}

		public static void Build(LevelSpec spec)
		{
			var road = new Material(Shader.Find("Standard")) { name = "Road" };
			var wrong = new Material(Shader.Find("Standard")) { name = "WrongRoad" };

			// Camera rig: holder (follows the hero) > scale > rotator > offset > camera.
			GameObject rig = Obj("CameraHolder", null);
			CameraHolder holder = Add<CameraHolder>(rig);
			holder.ScaleContainer = Obj("Scale", rig.transform).transform;
			holder.RotatorContainer = Obj("Rotator", holder.ScaleContainer).transform;
			holder.OffsetContainer = Obj("Offset", holder.RotatorContainer).transform;
			Camera cam = Add<Camera>("GamePlayCamera", holder.OffsetContainer, new Vector3(0f, 6f, -8f));
			cam.tag = "MainCamera";
			cam.transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
			Add<GamePlayCamera>(cam.gameObject);
			CameraAccelerometr tilt = Add<CameraAccelerometr>(cam.gameObject);
			Set(tilt, "rotXPower", 5f);
			Set(tilt, "rotZPower", 5f);
			Set(tilt, "Speed", 2f);

			// Scene-wide services the level finds by type.
			GameObject systems = Obj("Systems", null);
			Add<TimeController>(systems);
			Add<Accelerometr>(systems);
			Set(Add<AudioCalibration>(systems), "trans", Obj("CalibrationProbe", systems.transform).transform);
			LevelEffectsMidiReader midi = Add<LevelEffectsMidiReader>(systems);
			midi.MidiFile = new TextAsset(MidiText(spec));
			midi.BPM = 120f;

			GameObject root = Obj(spec.Scene, null);
			LevelBase level = Add<LevelBase>(root);
			level.levelEffectsMidiReader = midi;
			StartPosition start = Add<StartPosition>("StartPosition", root.transform, new Vector3(0f, 0.5f, 0f));
			start.CameraTransform = Obj("StartCamera", root.transform).transform;
			level.startPosition = start;
			HeroBase hero = Add<HeroBase>("Hero", root.transform);
			Add<BoxCollider>(hero.gameObject);
			Mesh("Body", hero.transform, road);
			Set(level, "heroBase", hero);

			// The route.
			PathController pc = Add<PathController>("Path", root.transform);
			pc.wrongPathsContainer = Obj("AltPaths", root.transform).transform;
			pc.wrongPathMat = wrong;
			Set(level, "pathController", pc);
			var parts = new PathPart[spec.Route.Length];
			var pos = new Vector3[parts.Length + 1];
			float t = 0f, heading = 0f;
			for (int i = 0; i < parts.Length; i++)
			{
				Seg s = spec.Route[i];
				heading += s.Type == PathType.Left ? -90f : s.Type == PathType.Right ? 90f : 0f;
				float length = PathTypeUtils.IsNotMovingPath(s.Type) ? 0f : spec.Speed * s.Duration;
				parts[i] = Part(pc.transform, s.Type, pos[i], heading, length, t, t + s.Duration, s.Tap, road);
				pos[i + 1] = pos[i] + Quaternion.Euler(0f, heading, 0f) * new Vector3(0f, 0f, length);
				t += s.Duration;
			}
			int tapIndex = 0;
			for (int i = 0; i < parts.Length; i++)
			{
				PathPart p = parts[i];
				p.TapIndex = tapIndex;
				Set(p, "_pathWrongTapBehaviour", PathWrongTapBehaviour.CloseIndicatorsOnly);
				if (i + 1 < parts.Length)
				{
					p.nextPath = parts[i + 1];
					if (spec.Route[i + 1].Tap)
						tapIndex++;
				}
				if (i + 1 < parts.Length && spec.Route[i + 1].Omit)
				{
					// Straight on instead of the turn, rejoining the route after it.
					Seg s = spec.Route[i + 1];
					PathPart alt = Part(pc.wrongPathsContainer, PathType.Normal, pos[i + 1], p.transform.eulerAngles.y, spec.Speed * s.Duration,
						parts[i + 1].PathStartTime, parts[i + 1].PathEndTime, false, road);
					alt.nextPath = parts[i + 2];
					alt.TapIndex = tapIndex;
					Set(alt, "_pathWrongTapBehaviour", PathWrongTapBehaviour.CloseIndicatorsOnly);
					p.ommitedPath = alt;
					Set(p, "_pathWrongTapBehaviour", PathWrongTapBehaviour.JumpToOmmitedPath);
					alt.RefreshBodyState();
				}
				p.RefreshHintSprite();
				p.RefreshName();
				p.RefreshBodyState();
			}

			// Music: the timeline director with its audio, and the soundtrack sections.
			LevelDirector director = Add<LevelDirector>("Director", root.transform);
			AudioSources music = Add<AudioSources>("Music", director.transform);
			Set(music, "audioSource", Add<AudioSource>(music.gameObject));
			director._levelSoundtrack = Add<LevelSoundtrack>("Soundtrack", root.transform);
			level.levelDirector = director;

			Transform ui = Obj("UI", root.transform).transform;
			Indicators(ui);
			Clock clock = Clock(ui);

			// Intro: TapToPlay starts it; its end starts the level. Restarts show the button again.
			StartScene intro = Add<StartScene>("StartScene", ui);
			intro.Phone = Img("Phone", intro.transform);
			intro.Boss = Img("Boss", intro.transform);
			intro.Background = Img("Background", intro.transform);
			intro.scaleTransforms = new[] { Img("Title", intro.transform).transform };
			intro.StartScene3D = Obj("Intro3D", intro.transform).transform;
			intro.Clouds = new[] { Img("Cloud1", intro.transform), Img("Cloud2", intro.transform) };
			intro.InDuration = 0.5f;
			intro.BossDuration = 1f;
			intro.OutDuration = IntroDuration - intro.BossDuration;
			GameObject tapToPlay = Btn("TapToPlay", intro.transform, intro.Play).gameObject;
			tapToPlay.GetComponent<Button>().onClick.AddListener(() => tapToPlay.SetActive(false));
			Add<ElementEventSender>(intro.gameObject).OnResetElement.AddListener(() => tapToPlay.SetActive(true));

			// The camera flight after the finish, ending in GAME_OVER.
			Vector3 goal = pos[parts.Length];
			BezierController flight = Add<BezierController>("FinishFlight", root.transform);
			flight.path.Add(Curve("Flight", flight.transform, 0f, 3f, goal + new Vector3(6f, 4f, -6f), goal + new Vector3(-6f, 6f, -4f), goal + new Vector3(0f, 9f, 8f)));
			LevelCompletedScene finish = Add<LevelCompletedScene>(flight.gameObject);
			Set(finish, "bezierController", flight);
			Set(finish, "CamSpeed", 2f);

			Elements(Obj("Elements", root.transform).transform, spec, parts, pos, road);

			GameObject hud = Obj("HUD", null);
			Btn("Pause", hud.transform, () => GameController.Instance.SetGameState(GameState.PAUSE));
			Btn("Resume", hud.transform, level.UnPause);
			Btn("Restart", hud.transform, level.RestartLevel);
			Btn("Exit", hud.transform, level.ExitLevel);
			Add<TurboUI>("Turbo", hud.transform);

			// Shown once the level is completed: flying stars, next level, home.
			LevelCompletedListener listener = Add<LevelCompletedListener>("CompletedUI", hud.transform);
			GameObject panel = Obj("CompletedPanel", listener.transform);
			GameOverStars stars = Add<GameOverStars>(panel);
			stars.clock = clock;
			for (int i = 0; i < 3; i++)
			{
				stars.stars[i] = Img("FlyingStar" + i, panel.transform);
				stars.starPaths[i] = Curve("StarPath" + i, panel.transform, 0f, 1f, Vector3.zero, new Vector3(-200f + 200f * i, 400f, 0f));
			}
			LoadNextLevelButton next = Add<LoadNextLevelButton>(panel);
			next._levelBase = level;
			next.levelsSettings = new[] { null, Settings(1), Settings(2), Settings(3) };
			Btn("NextLevel", panel.transform, next.LoadLevel);
			Btn("Home", panel.transform, level.ExitLevel);
			listener.LevelCompleted.AddListener(() => { panel.SetActive(true); stars.Play(); });
			listener.LevelNotCompleted.AddListener(() => panel.SetActive(false));

			Activate(rig, systems, root, hud);
		}

		static LevelSettings Settings(int day)
		{
			return Resources.Load<LevelSettings>("Levels/Day" + day);
		}

		static PathPart Part(Transform parent, PathType type, Vector3 at, float heading, float length, float from, float to, bool tap, Material road)
		{
			PathPart p = Add<PathPart>(type.ToString(), parent, at);
			p.transform.rotation = Quaternion.Euler(0f, heading, 0f);
			p.pathType = type;
			Set(p, "StartTime", from);
			Set(p, "Endtime", to);
			Set(p, "requireTap", tap);
			Set(p, "EndPos", Obj("End", p.transform, new Vector3(0f, length > 0f ? 0.5f : 0f, length)).transform);
			p.pathBody = Mesh("Body", p.transform, road, new Vector3(0f, 0f, length * 0.5f)).transform;
			p.pathBody.localScale = new Vector3(2f, 0.1f, Mathf.Max(length, 0.1f));
			if (type == PathType.Jump)
			{
				// A hop over the gap: up two units half way.
				Vector3 a = at + new Vector3(0f, 0.5f, 0f), b = a + p.transform.forward * length;
				Set(p, "posBezier", Curve("Arc", p.transform, 0f, 1f, a, (a + b) * 0.5f + Vector3.up * 2f, b));
			}
			return p;
		}

		/// <summary>A bezier path through the points, spread evenly from t0 to t1.</summary>
		static BezierPath Curve(string name, Transform parent, float t0, float t1, params Vector3[] points)
		{
			BezierPath path = Add<BezierPath>(name, parent);
			for (int i = 0; i < points.Length; i++)
				path.points.Add(new BezierPath.BezierPoint { p1 = points[i], pointTime = Mathf.Lerp(t0, t1, i / (points.Length - 1f)) });
			path.CalculatePoints();
			return path;
		}

		/// <summary>mf2t text: channel 1 marks each tap (clock pulse), channel 2 every beat (sparks).</summary>
		static string MidiText(LevelSpec spec)
		{
			var sb = new StringBuilder("MFile 1 1 480\nMTrk\n");
			foreach (float tap in spec.TapTimes)
				Note(sb, 1, tap);
			for (float beat = 0f; beat < spec.EndTime; beat += 0.5f)
				Note(sb, 2, beat);
			return sb.Append("TrkEnd\n").ToString();
		}

		static void Note(StringBuilder sb, int channel, float time)
		{
			int ticks = Mathf.RoundToInt(time * 960f);
			sb.Append(ticks).Append(" On ch=").Append(channel).Append(" n=60 v=100\n");
			sb.Append(ticks + 120).Append(" Off ch=").Append(channel).Append(" n=60 v=0\n");
		}

		static void Indicators(Transform ui)
		{
			IndicatorsController ic = Add<IndicatorsController>("Indicators", ui);
			TurnIndicatorsQueue turns = Queue<TurnIndicatorsQueue>("TurnQueue", ic.transform);
			turns.start = Rect("QueueStart", turns.transform, new Vector3(0f, -600f, 0f));
			turns.end = Rect("QueueEnd", turns.transform, new Vector3(0f, -200f, 0f));
			turns.scrollSpeed = 8f;
			TrafficLightsIndicatorQueue lights = Queue<TrafficLightsIndicatorQueue>("TrafficQueue", ic.transform);
			Transform slots = Obj("Lights", lights.transform).transform;
			lights.StopPos = Rect("StopPos", slots, new Vector3(0f, 100f, 0f));
			lights.ReadyPos = Rect("ReadyPos", slots);
			lights.GoPos = Rect("GoPos", slots, new Vector3(0f, -100f, 0f));
			Set(ic, "queues", new[]
			{
				new IndicatorsController.QueueSetting { pathTypes = new List<PathType> { PathType.Left, PathType.Right, PathType.Jump }, queue = turns, TimeToQueueTapIndicator = 1.5f },
				new IndicatorsController.QueueSetting { pathTypes = new List<PathType> { PathType.Ready, PathType.Stop, PathType.Stoped, PathType.Go }, queue = lights, TimeToQueueTapIndicator = 1.5f }
			});
			// The pool: LevelBase updates only indicators that exist when it wakes.
			for (int i = 0; i < 6; i++)
			{
				GameObject go = Rect("TapIndicator" + i, ic.transform).gameObject;
				TapIndicator ind = Add<TapIndicator>(go);
				Set(ind, "HintImage", Img("Hint", go.transform));
				TapIndicatorHint turn = Add<TapIndicatorHint>("TurnHint", go.transform);
				Set(turn, "types", new List<PathType> { PathType.Left, PathType.Right, PathType.Jump });
				turn.RightIndicator = Img("Right", turn.transform).transform;
				turn.LeftIndicator = Img("Left", turn.transform).transform;
				turn.RightIndicatorStartPos = new Vector3(150f, 0f, 0f);
				turn.LeftIndicatorStartPos = new Vector3(-150f, 0f, 0f);
				turn.leftBackground = Img("LeftBackground", turn.transform).rectTransform;
				turn.rightBackground = Img("RightBackground", turn.transform).rectTransform;
				turn.startBackgroundSize = new Vector2(300f, 100f);
				turn.endBackgroundSize = new Vector2(100f, 100f);
				TapLightIndicatorHint light = Add<TapLightIndicatorHint>("LightHint", go.transform);
				Set(light, "types", new List<PathType> { PathType.Ready, PathType.Stop, PathType.Stoped, PathType.Go });
				light.circle = Img("Circle", light.transform).transform;
				light.startScale = new Vector3(2f, 2f, 2f);
				ind.hints = new TapIndicatorHintBase[] { turn, light };
			}
		}

		static T Queue<T>(string name, Transform parent) where T : IndicatorQueueBase
		{
			T q = Add<T>(Rect(name, parent).gameObject);
			Set(q, "Capacity", 3);
			q.ShowSpeed = q.HideSpeed = 4f;
			q.tapIndicator = Img("TapColor", q.transform);
			q.IdleColor = Color.white;
			q.GoodColor = Color.green;
			q.PerfectColor = new Color(0f, 1f, 1f, 1f);
			q.BadColor = Color.red;
			q.ColorDuration = 0.3f;
			TapEffect fx = Add<TapEffect>("TapEffect", q.transform);
			fx.PerfectColor = new Color(0f, 1f, 1f, 1f);
			fx.GoodColor = Color.green;
			fx.EarlyColor = new Color(1f, 0.92f, 0.016f, 1f);
			fx.LateColor = Color.red;
			q.tapEffect = fx;
			return q;
		}

		static Clock Clock(Transform ui)
		{
			Clock clock = Add<Clock>("Clock", ui);
			clock.scaleContent = Obj("Face", clock.transform).transform;
			clock.scoreBackground = Img("Fill", clock.scaleContent);
			clock.clockIndicator = Obj("Hand", clock.scaleContent).transform;
			for (int i = 0; i < 3; i++)
			{
				ClockStar star = Add<ClockStar>("Star" + i, clock.scaleContent);
				star.content = Obj("Content", star.transform).transform;
				star.star = Img("Star", star.content);
				star.achievedContentScale = new Vector3(1.3f, 1.3f, 1.3f);
				clock.stars[i] = star;
			}
			clock.notes.Add(Midi.MIDINoteIndex.C4);
			clock.scaleVector.startValue = Vector3.one;
			clock.scaleVector.endValue = new Vector3(1.15f, 1.15f, 1.15f);
			clock.scaleVector.defaultDuration = 0.1f;
			return clock;
		}

		/// <summary>Timed scenery: stages, render settings, camera moves, animators, pick-ups, triggers.</summary>
		static void Elements(Transform root, LevelSpec spec, PathPart[] parts, Vector3[] pos, Material road)
		{
			float end = spec.EndTime;
			StagesController stages = Add<StagesController>("Stages", root);
			Stage(stages.transform, "Dawn", 0f, 0f, new Color(0.5f, 0.5f, 0.5f, 1f), 20f, 80f, road);
			Stage(stages.transform, "Noon", end * 0.5f, 2f, Color.white, 30f, 120f, road);

			RenderSettingsTrigger light = Add<RenderSettingsTrigger>("RenderSettings", root);
			light.TriggerTime = end * 0.5f;
			Set(light, "ambientAnimation", new RenderSettingsAmbientAnimation { UseAnimation = true, duration = 2f, ambient = new Color(1f, 0.9f, 0.7f, 1f) });
			Set(light, "fogAnimation", new RenderSettingsFogAnimation { UseAnimation = true, duration = 2f, fogColor = Color.white, fogStartDistance = 30f, fogEndDistance = 120f });

			CameraElementTrigger camTurn = Add<CameraElementTrigger>("CameraTurn", root);
			camTurn.TriggerTime = end / 3f;
			camTurn.rotation = new Vector3(0f, 15f, 0f);
			camTurn.scale = new Vector3(1.2f, 1.2f, 1.2f);
			camTurn.offsetPos = new Vector3(0f, 1f, 0f);
			camTurn.rotationDuration = camTurn.scaleDuration = camTurn.offsetPosDuration = 1f;
			camTurn.rotationEase = camTurn.scaleEase = camTurn.offsetPosEase = Ease.OutQuad;

			// A gate at the finish that opens just as the hero arrives.
			TimeAnimator gate = Add<TimeAnimator>("Gate", root, pos[parts.Length]);
			gate.TriggerTime = end - 2f;
			gate.animator = Swing(gate.gameObject, Mesh("Bar", gate.transform, road).transform, new Vector3(0f, 0f, 90f));

			// Two backdrops; the second turns in half way.
			SidedBackground sides = Add<SidedBackground>("Backdrop", root, new Vector3(0f, 0f, 40f));
			Transform pivot = Obj("Pivot", sides.transform).transform;
			sides.sides = new[] { Mesh("City", pivot, road).transform, Mesh("Park", pivot, road).transform };
			sides.hiddenSideLocalRot = new Vector3(0f, 180f, 0f);
			sides.SideChangeAnimation = Swing(pivot.gameObject, pivot, new Vector3(0f, 180f, 0f));
			UnityEventElementTrigger sideSwitch = Add<UnityEventElementTrigger>("BackdropSwitch", root);
			sideSwitch.TriggerTime = end * 0.5f;
			sideSwitch.OnTriggered.AddListener(() => sides.ShowSide(1));

			// A coin in the middle of each stretch that moves (over a jump: at its top).
			for (int i = 0; i < parts.Length; i++)
				if (pos[i] != pos[i + 1])
					Add<CollectableBase>("Coin" + i, root, (pos[i] + pos[i + 1]) * 0.5f + new Vector3(0f, parts[i].pathType == PathType.Jump ? 2.5f : 0.5f, 0f));

			RocketCubeExplosion rocket = Add<RocketCubeExplosion>("Rocket", root, new Vector3(5f, 0f, 10f));
			rocket.CubeRenderer = Add<MeshRenderer>(rocket.gameObject);
			rocket.CubeRenderer.sharedMaterial = new Material(Shader.Find("Standard")) { name = "RocketCube" };
			rocket.TriggerTime = end * 0.25f;
			rocket.Duration = 1f;
			rocket.startPos = rocket.transform.localPosition;
			rocket.endPos = rocket.startPos + new Vector3(0f, 15f, 0f);
			rocket.endRot = new Vector3(0f, 360f, 0f);
			rocket.ps = Add<ParticleSystem>("Explosion", rocket.transform);
			rocket.ExplosionDuration = 0.5f;
			rocket.ExplosionPower = 2f;

			MidiNoteParticles sparks = Add<MidiNoteParticles>("Sparks", root);
			sparks.Channel = 2;
			Set(sparks, "particles", new[] { new MidiNoteParticles.ParticleConfig { particles = Add<ParticleSystem>("Particles", sparks.transform), emmision = 2, maxEmmision = 5, notes = new List<Midi.MIDINoteIndex> { Midi.MIDINoteIndex.C4 }, startTime = -1f, endTime = end } });

			// A billboard that hides itself (camera-ignore layer) at the first tap.
			GameObject board = Mesh("Billboard", root, road, new Vector3(-6f, 3f, 12f)).gameObject;
			ElementLayerChanger layers = Add<ElementLayerChanger>(board);
			EventsElementTrigger boardEvents = Add<EventsElementTrigger>(board);
			boardEvents.SetTriggerTime(spec.TapTimes[0]);
			boardEvents.Reseted.AddListener(layers.RestoreElement);
			boardEvents.Triggered.AddListener(layers.DisableElement);

			// A trigger box on the first stretch; the hero running through it lifts a barrier.
			int first = 0;
			while (pos[first] == pos[first + 1])
				first++;
			Trigger box = Add<Trigger>("BarrierTrigger", root, (pos[first] + pos[first + 1]) * 0.5f);
			Add<BoxCollider>(box.gameObject).size = new Vector3(3f, 3f, 1f);
			GameObject barrier = Obj("Barrier", root, box.transform.localPosition + new Vector3(2f, 0f, 0f));
			Swing(barrier, Mesh("Arm", barrier.transform, road).transform, new Vector3(0f, 0f, 80f));
			box.TrigerableContainer = barrier;
			TimeTrigger arm = Add<TimeTrigger>("ArmBarrier", root);
			arm.OnTriggered.AddListener(() => box.Enabled = true);
		}

		static void Stage(Transform parent, string name, float time, float duration, Color fog, float fogStart, float fogEnd, Material road)
		{
			StageController stage = Add<StageController>(name, parent);
			stage.TriggerTime = time;
			Set(stage, "Duration", duration);
			Set(stage, "MaterialSettings", new[] { new MaterialSetting { mat = road, FloatValues = new[] { new FloatProperty { Name = "_Glossiness", Value = time > 0f ? 0.8f : 0.2f } }, ColorValues = new[] { new ColorProperty { Name = "_Color", Value = fog } } } });
			Set(stage, "fogSettings", new RenderSettingsValues { FogColor = fog, FogStart = fogStart, FogEnd = fogEnd, CameraFarMultipler = 1.5f, cameraClearFlags = CameraClearFlags.SolidColor });
		}

		static TransformAnimatorController Swing(GameObject host, Transform target, Vector3 endRot)
		{
			TransformAnimatorController anim = Add<TransformAnimatorController>(host);
			anim.animations = new[] { new TransformAnimatorController.TransformAnimation { target = target, endLocalRot = endRot } };
			anim.duration = 0.5f;
			return anim;
		}
	}
}
