/*
 * Holds per-scene LevelSettings in one asset loaded from Resources. It picks the entry whose
 * SceneName matches the active scene, and caches that entry until the scene changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Levels;
using UnityEngine.SceneManagement;

namespace Configs
{
    [Serializable]
    [CreateAssetMenu(fileName = "LevelSettingsConfig", menuName = "Configs/LevelSettingsConfig", order = 1)]
    public class LevelSettingsConfig : ScriptableObject
    {
        public const string configPath = "Configs/LevelSettingsConfig";
        private static LevelSettingsConfig instance;
        /// <summary>
        /// Loads lazily on first access. If the asset is missing or is not this type, the as-cast
        /// yields null and the next access tries again.
        /// </summary>
        public static LevelSettingsConfig Instance {
            get {
                if (instance == null) {
                    instance = LoadFromResources();
                }
                return instance;
            }
        }
        [SerializeField]
        private List<LevelSettings> settings;
        private static LevelSettingsConfig LoadFromResources() {
            return Resources.Load(configPath) as LevelSettingsConfig;
        }

        LevelSettings current;
        public LevelSettings Current {
            get {
                var curScene = SceneManager.GetActiveScene().name;
                // Rescans when nothing is cached or when the active scene has changed. With
                // duplicate scene names the first listed entry wins. With no match it returns null
                // and rescans on every call.
                if (current == null || current.SceneName != curScene) {
                    current = null;
                    for (int i = 0; i < settings.Count; i++) {
                        if (settings[i].SceneName == curScene) {
                            current = settings[i];
                            break;
                        }
                    }
                }
                return current;
            }
        }
    }
}
