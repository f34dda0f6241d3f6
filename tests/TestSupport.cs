using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestSupport
    {
        [ModuleInitializer]
        internal static void UseTempDataPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        }

        /// <summary>
        /// No objects, scenes, tweens or saved data, and new plain singletons (a level destroyed without
        /// LevelExited leaves its handlers on them), the game in MENU.
        /// </summary>
        public static void CleanWorld()
        {
            Example.Game.Clear();
            foreach (Type singleton in new[] { typeof(GameController), typeof(Levels.Utils.ScoreCounter) })
                singleton.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PlayerPrefs.DeleteAll();
        }

        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (int i = Mathf.RoundToInt(seconds / frame); i > 0; i--) EngineHost.Step(frame);
        }

        /// <summary>An inactive object, so components can be filled before Awake.</summary>
        public static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        /// <summary>Sets a field by name, private ones of base classes too.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            Example.Kit.Set(target, field, value);
            return target;
        }
    }
}
