using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>The host's input: frames, clicks, drags and UI buttons, as the commands drive them.</summary>
	public static class Commands
	{
		public static void Frame()
		{
			EngineHost.Step(Game.FrameTime);
		}

		/// <summary>Frames for that many seconds.</summary>
		public static void Wait(float seconds)
		{
			for (int n = Mathf.RoundToInt(seconds / Game.FrameTime); n > 0; n--)
				Frame();
		}

		/// <summary>Mouse down at the screen point for one frame, up the next.</summary>
		public static void Click(float x, float y)
		{
			EngineHost.SetMousePosition(new Vector3(x, y, 0f));
			EngineHost.PressMouse(0);
			Frame();
			EngineHost.ReleaseMouse(0);
			Frame();
		}

		/// <summary>A click at the screen centre.</summary>
		public static void Tap()
		{
			Click(Screen.width / 2f, Screen.height / 2f);
		}

		/// <summary>Press at (x, y1), move to (x, y2) over 10 frames, release.</summary>
		public static void Drag(float x, float y1, float y2)
		{
			EngineHost.SetMousePosition(new Vector3(x, y1, 0f));
			EngineHost.PressMouse(0);
			Frame();
			for (int i = 1; i <= 10; i++)
			{
				EngineHost.SetMousePosition(new Vector3(x, Mathf.Lerp(y1, y2, i / 10f), 0f));
				Frame();
			}
			EngineHost.ReleaseMouse(0);
			Frame();
		}

		/// <summary>The active UI button of that name, or null.</summary>
		public static Button FindButton(string name)
		{
			foreach (Button b in Object.FindObjectsOfType<Button>())
				if (b.name == name && b.gameObject.activeInHierarchy)
					return b;
			return null;
		}
	}
}
