/*
 * Sets up a native bridge once per process. It installs the Android binding and forwards every
 * scene change, load and unload to UnityDependency as SceneCompat values. It also hands
 * UnityDependency delegates for the scene count, the active scene, indexed scenes and JSON
 * serialization. Instances created after the first one do nothing.
 */
using UnityEngine;
using TapjoyUnity.Internal.UnityCompat;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
        private static bool initialized = false;

        void Awake()
        {
            // The static flag stops a second instance, such as one in a later scene, from
            // subscribing the scene handlers twice.
            if (initialized) { return; }
            initialized = true;

            ApiBindingAndroid.Install();

            SceneManager.activeSceneChanged += (oldScene, newScene) => {
                UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
            };

            SceneManager.sceneLoaded += (scene, mode) => {
                // The load mode is passed on as its integer value.
                UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
            };

            SceneManager.sceneUnloaded += (scene) => {
                UnityDependency.OnSceneUnloaded(Wrap(scene));
            };

            UnityDependency.sceneCount = () => { return SceneManager.sceneCount; };
            UnityDependency.GetActiveScene = () => { return Wrap(SceneManager.GetActiveScene()); };
            UnityDependency.GetSceneAt = (index) => { return Wrap(SceneManager.GetSceneAt(index)); };
            UnityDependency.ToJson = JsonUtility.ToJson;
        }

        private static SceneCompat Wrap(Scene scene)
        {
            // Copies validity, build index, name and path out of the Scene struct into a
            // SceneCompat.
            return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
        }
    }
}
