using System;
using System.Globalization;
using Levels;
using Levels.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;

namespace Example
{
	/// <summary>
	/// The host: starts the game at the menu, then plays the commands read from standard input,
	/// one frame = 1/60 s, printing what happens and a status line after each command.
	/// </summary>
	public static class Program
	{
		static int maxScore;

		public static void Main()
		{
			Game.Start(() => SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name));
			GameController.Instance.OnGameStateChangedEvent += (state, args) => Console.WriteLine("state -> " + state
				+ (state == GameState.LEVEL_COMPLETED ? ", stars " + LevelSettings.Current.StarsCollected : ""));
			ScoreCounter.instance.OnScoreChanged += (score, max) => maxScore = max;
			ScoreCounter.instance.OnTapEvent += (type, index) =>
				Console.WriteLine("tap #" + index + " " + type + ", score " + ScoreCounter.instance.Score + "/" + maxScore);
			Status();

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (a.Length == 0 || a[0].StartsWith("#"))
					continue;
				if (a[0] == "quit")
					break;
				Console.WriteLine("> " + line.Trim());
				try
				{
					Run(a);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
				Status();
			}
		}

		static void Run(string[] a)
		{
			switch (a[0])
			{
				case "click":
					Commands.Click(F(a[1]), F(a[2]));
					break;
				case "tap":
					Commands.Tap();
					break;
				case "drag":
					Commands.Drag(F(a[1]), F(a[2]), F(a[3]));
					break;
				case "key":
					EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
					Commands.Frame();
					break;
				case "button":
					Button b = Commands.FindButton(a[1]);
					if (b == null)
						Console.WriteLine("no active button " + a[1]);
					else if (!b.interactable)
						Console.WriteLine("button " + a[1] + " is not interactable");
					else
						b.onClick.Invoke();
					Commands.Frame();
					break;
				case "auto":
					LevelBase level = UnityEngine.Object.FindObjectOfType<LevelBase>();
					if (level == null)
						Console.WriteLine("no level");
					else
						level.AutoPlay = true;
					break;
				case "wait":
					Commands.Wait(F(a[1]));
					break;
				case "state":
					break;
				default:
					Console.WriteLine("commands: click X Y | drag X Y1 Y2 | tap | key K | button NAME | auto | wait SECONDS | state | quit");
					break;
			}
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static void Status()
		{
			LevelBase level = UnityEngine.Object.FindObjectOfType<LevelBase>();
			TimeController clock = UnityEngine.Object.FindObjectOfType<TimeController>();
			string hero = "-", alive = "-";
			if (level != null && level.Hero != null)
			{
				Vector3 p = level.Hero.transform.position;
				hero = string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
				alive = level.Hero.IsLive ? "yes" : "no";
			}
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0}] state {1}, time {2}, score {3}/{4}, hero {5}, alive {6}",
				SceneManager.GetActiveScene().name, GameController.Instance.CurrentGameState,
				clock != null ? clock.GamePlayTime.ToString("0.00", CultureInfo.InvariantCulture) : "-",
				ScoreCounter.instance.Score, maxScore, hero, alive));
		}
	}
}
