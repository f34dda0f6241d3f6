using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>The build settings: the scenes in build order, and starting the game at the menu.</summary>
	public static class Game
	{
		public const float FrameTime = 1f / 60f;

		public static void RegisterScenes()
		{
			EngineHost.RegisterScene("Menu", MenuScene.Build);
			EngineHost.RegisterScene("Day1", () => LevelScene.Build(LevelScene.Day1));
			EngineHost.RegisterScene("Day2", () => LevelScene.Build(LevelScene.Day2));
			EngineHost.RegisterScene("Day3", () => LevelScene.Build(LevelScene.Day3));
		}

		/// <summary>Objects of an earlier start are destroyed, so they leave the game's singletons,
		/// then the engine is reset.</summary>
		public static void Clear()
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t != null && t.parent == null)
					UnityEngine.Object.DestroyImmediate(t.gameObject);
			EngineHost.Reset();
		}

		/// <summary>A fresh engine with the scenes registered, the menu loaded and one frame run;
		/// beforeLoad runs just before the menu loads (e.g. to listen for scene loads).</summary>
		public static void Start(Action beforeLoad = null)
		{
			Clear();
			RegisterScenes();
			beforeLoad?.Invoke();
			SceneManager.LoadScene("Menu");
			Commands.Frame();
		}
	}
}
