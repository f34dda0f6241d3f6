// Stand-in for the Tapjoy SDK: no ad service here; the scene callbacks only keep what they are told.
using System;

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static bool installed;

        public static void Install() { installed = true; }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly int buildIndex;
        public readonly string name;

        public SceneCompat(object scene, bool valid, int buildIndex, string name, string path)
        {
            this.buildIndex = buildIndex; this.name = name;
        }
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<SceneCompat> GetActiveScene;
        public static Func<int, SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static SceneCompat activeScene, lastLoadedScene, lastUnloadedScene;
        public static int lastLoadMode;

        public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene) { activeScene = newScene; }
        public static void OnSceneLoaded(SceneCompat scene, int mode) { lastLoadedScene = scene; lastLoadMode = mode; }
        public static void OnSceneUnloaded(SceneCompat scene) { lastUnloadedScene = scene; }
    }
}
