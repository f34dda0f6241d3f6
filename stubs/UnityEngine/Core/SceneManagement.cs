// Stand-in for the Unity engine: scenes are the builders the host registered; a load takes effect at frame end.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        internal string m_Name;
        internal int m_Index;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return IsValid() ? m_Index : -1; } }
        /// <summary>
        /// In this stub the path is always built from the scene name under a fixed Assets/Scenes
        /// folder, whereas Unity reports the scene asset's actual path.
        /// </summary>
        public string path { get { return IsValid() ? "Assets/Scenes/" + m_Name + ".unity" : null; } }
        public bool IsValid() { return handle != 0; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> builds = new List<KeyValuePair<string, Action>>();
        static readonly List<Scene> loaded = new List<Scene>();
        static Scene active;
        static int nextHandle;
        static string pendingName;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return loaded.Count; } }

        public static Scene GetActiveScene() { return active; }

        public static Scene GetSceneAt(int index) { return loaded[index]; }

        public static void LoadScene(string sceneName)
        {
            if (builds.FindIndex(b => b.Key == sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingName = sceneName;
        }

        // End of frame: the old scene's objects go (except DontDestroyOnLoad ones), then the new one is built.
        internal static void LoadPending()
        {
            if (pendingName == null) return;
            string sceneName = pendingName;
            pendingName = null;
            Scene old = active;
            foreach (GameObject go in EngineHost.gameObjects.ToArray())
                if (!go.m_Destroyed && go.transform.parentT == null && !go.dontDestroy) EngineHost.DestroyGameObject(go);
            Scene[] unloaded = loaded.ToArray();
            loaded.Clear();
            foreach (Scene s in unloaded) if (sceneUnloaded != null) sceneUnloaded(s);
            int index = builds.FindIndex(b => b.Key == sceneName);
            var scene = new Scene { handle = ++nextHandle, m_Name = sceneName, m_Index = index };
            loaded.Add(scene);
            active = scene;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            builds[index].Value();
            if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            builds.Clear();
            loaded.Clear();
            active = new Scene();
            pendingName = null;
        }
    }
}
