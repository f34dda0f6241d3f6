using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

        /// <summary>Clicks the active UI button of that name (it must be interactable), then one frame.</summary>
        public static void Press(string name)
        {
            Button b = Commands.FindButton(name);
            Assert.True(b != null && b.interactable, name);
            b.onClick.Invoke();
            Commands.Frame();
        }

        public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
        {
            Assert.True(Vector3.Distance(expected, actual) < within, expected + " expected, was " + actual);
        }

        public static void Near(Color expected, Color actual)
        {
            Near(new Vector3(expected.r, expected.g, expected.b), new Vector3(actual.r, actual.g, actual.b));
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
