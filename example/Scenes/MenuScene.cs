using System;
using Hero.Character;
using Levels;
using PelviNia.AndroidNativeAudio;
using TapjoyUnity.Internal;
using UI.City.Menu;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Camera;
using static Example.Kit;

namespace Example
{
	/// <summary>
	/// The "Menu" scene: the level map seen from above by the menu camera, the level list, the
	/// avatar choice and the app glue.
	/// </summary>
	public static class MenuScene
	{
		/// <summary>Map marker positions on the ground (y = 0), Day 1 to Day 3.</summary>
		public static readonly Vector3[] Markers = { new Vector3(0f, 0f, -6f), new Vector3(3f, 0f, 0f), new Vector3(-2f, 0f, 6f) };

		/// <summary>The menu camera looks straight down from this height with a 60 degree field of view.</summary>
		public const float CameraHeight = 20f;

		public static void Build()
		{
			GameObject manager = Obj("Will_GameManager", null);
			Add<Will_GameManager>(manager);
			Add<ANAMusicBackgroundPause>(manager);
			Add<Accelerometr>(manager);
			GameObject tapjoy = Obj("TapjoyUnity", null);
			Add<TapjoyUnityInit>(tapjoy);

			// Camera rig: holder (moved) > scale > rotator > offset > camera looking down.
			GameObject rig = Obj("MenuCamera", null);
			MenuCamera menuCamera = Add<MenuCamera>(rig);
			menuCamera.ScaleContainer = Obj("Scale", rig.transform).transform;
			menuCamera.RotatorContainer = Obj("Rotator", menuCamera.ScaleContainer).transform;
			menuCamera.OffsetContainer = Obj("Offset", menuCamera.RotatorContainer).transform;
			Camera cam = Add<Camera>("Main Camera", menuCamera.OffsetContainer, new Vector3(0f, CameraHeight, 0f));
			cam.tag = "MainCamera";
			cam.fieldOfView = 60f;
			cam.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);

			// The map input: a drag slides the camera between these two poses.
			GameObject input = Obj("MapInput", null);
			MenuMapCamera mapCamera = Add<MenuMapCamera>(input);
			mapCamera.mainCamera = menuCamera;
			mapCamera.startPosition = Obj("MapStart", input.transform).transform;
			mapCamera.endPosition = Obj("MapEnd", input.transform, new Vector3(0f, 0f, 8f)).transform;
			mapCamera.animTime = 0.1f;
			LevelSelectionTouchController touch = Add<LevelSelectionTouchController>(input);
			Transform zoom = Obj("CamZoom", input.transform, Markers[0]).transform;
			zoom.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			menuCamera.camSettings = new[]
			{
				new MenuCamera.GameStateCameraSetting { gameState = GameState.MENU, camTransform = mapCamera.startPosition, Duration = 0.5f, ease = DG.Tweening.Ease.OutQuad },
				new MenuCamera.GameStateCameraSetting { gameState = GameState.TAP_TO_PLAY, camTransform = zoom, Duration = 0.5f, ease = DG.Tweening.Ease.OutQuad }
			};

			GameObject ui = Obj("UI", null);
			Button play = Btn("PlayButton", ui.transform, touch.LoadCurrentLevel);
			play.transform.localPosition = new Vector3(0f, -1200f, 0f);
			Btn("Hint", ui.transform, touch.LoadCurrentLevel);

			// The map: markers in unlock order, then the path pieces between them.
			GameObject map = Obj("Map", null);
			LevelMapController mapController = Add<LevelMapController>(map);
			mapController.playButton = play.gameObject;
			mapController.buttonUiShowPos = new Vector3(0f, -800f, 0f);
			mapController.buttonUiHidePos = new Vector3(0f, -1200f, 0f);
			mapController.highlightColor = new Color(1f, 0.92f, 0.016f, 1f);
			mapController.defColor = Color.white;
			Material gold = new Material(Shader.Find("Standard")) { name = "Star" };
			for (int i = 0; i < Markers.Length; i++)
			{
				GameObject m = Obj("Day" + (i + 1) + "Marker", map.transform, Markers[i]);
				m.tag = "LevelButton";
				Add<BoxCollider>(m).size = new Vector3(2f, 1f, 2f);
				LevelMapButton b = Add<LevelMapButton>(m);
				b.buttonsController = mapController;
				b.levelSettings = Resources.Load<LevelSettings>("Levels/Day" + (i + 1));
				b.marker = Hidden("Marker", m.transform);
				b.markerHiglight = Hidden("Highlight", m.transform);
				b.lockIcon = Hidden("Lock", m.transform);
				b.isPlayableIcon = Obj("Playable", m.transform);
				b.isUnplayableIcon = Hidden("Unplayable", m.transform);
				b.scaleAnimOffset = 0.3f;
				for (int s = 0; s < 3; s++)
				{
					b.fullStars.Add(Mesh("FullStar" + s, m.transform, gold));
					b.emptyStars.Add(Mesh("EmptyStar" + s, m.transform, gold));
					b.fullStars[s].enabled = b.emptyStars[s].enabled = false;
				}
			}
			mapController.lockedPaths = new GameObject[2];
			mapController.unlockedPaths = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				Vector3 mid = (Markers[i] + Markers[i + 1]) * 0.5f;
				mapController.lockedPaths[i] = Obj("PathLocked" + (i + 1), map.transform, mid);
				mapController.unlockedPaths[i] = Hidden("PathUnlocked" + (i + 1), map.transform);
			}
			Add<MenuAccelerometr>("MapClouds", map.transform, new Vector3(0f, 5f, 0f));

			// The level list: one page per day, slid by Prev and Next.
			Button prev = Btn("Prev", ui.transform), next = Btn("Next", ui.transform);
			GameObject list = Obj("LevelList", ui.transform);
			LevelButtonsView view = Add<LevelButtonsView>(list);
			view.prev = prev;
			view.next = next;
			prev.onClick.AddListener(view.Prev);
			next.onClick.AddListener(view.Next);
			for (int i = 0; i < 3; i++)
			{
				GameObject page = Img("Level" + (i + 1), list.transform, new Vector3(1200f * i, 0f, 0f)).gameObject;
				LevelButton lb = Add<LevelButton>(page);
				Add<Button>(page).onClick.AddListener(lb.LoadLevel);
				Set(lb, "levelSettings", Resources.Load<LevelSettings>("Levels/Day" + (i + 1)));
				Set(lb, "Stars", new[] { Img("Star1", page.transform), Img("Star2", page.transform), Img("Star3", page.transform) });
				Set(lb, "dayNumer", Add<Text>(Rect("DayNumber", page.transform).gameObject));
				Set(lb, "dayName", Add<Text>(Rect("DayName", page.transform).gameObject));
				Set(lb, "AvailableContent", Obj("Available", page.transform));
				Set(lb, "UnAvailableContent", Obj("Unavailable", page.transform));
				Set(lb, "lockIcon", Obj("Lock", page.transform));
			}

			// Avatar choice: one changer per avatar type, inside a scroll view.
			GameObject avatars = Obj("Avatars", ui.transform);
			ScrollRect scroll = Add<ScrollRect>(avatars);
			foreach (CharacterAvatarType type in Enum.GetValues(typeof(CharacterAvatarType)))
			{
				Button b = Btn("Avatar" + type, avatars.transform);
				CharacterAvatarChanger changer = Add<CharacterAvatarChanger>(b.gameObject);
				changer.typeToChange = type;
				changer.scrollRect = scroll;
				changer.selected = Img("Selected", b.transform);
				changer.selected.enabled = false;
				b.onClick.AddListener(changer.Apply);
			}

			Activate(manager, tapjoy, rig, input, ui, map);
		}

		static GameObject Hidden(string name, Transform parent)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(false);
			return go;
		}
	}
}
