/*
 * Maps each path type to a pair of hint sprites, one for each facing side, kept in a config asset.
 * The asset is loaded from Resources on first access to Instance and cached. GetSprite reads the
 * hints list through Instance and scans it in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Levels.Path;

namespace Configs
{
    [Serializable]
    [CreateAssetMenu(fileName = "HintsConfig", menuName = "Configs/HintsConfig", order = 3)]
    public class HintsConfig : ScriptableObject
    {
        [Serializable]
        public class PathHint
        {
            public PathType pathType;
            public Sprite rightSprite;
            public Sprite leftSprite;
        }

        public const string configPath = "Configs/HintsConfig";
        private static HintsConfig instance;
        public static HintsConfig Instance {
            get {
                // A failed load leaves instance null, so the next access tries Resources.Load
                // again.
                if (instance == null) {
                    instance = LoadFromResources();
                }
                return instance;
            }
        }

        [SerializeField]
        private List<PathHint> hints;

        private static HintsConfig LoadFromResources() {
            return Resources.Load(configPath) as HintsConfig;
        }

        /// <summary>
        /// Vector3.left picks the left-facing sprite, any other side the right-facing one; a path
        /// type with no entry gives null.
        /// </summary>
        public static Sprite GetSprite(PathType pathType, Vector3 side) {
            var hints = Instance.hints;
            for (int i = 0; i < hints.Count; i++) {
                // Returns from the first match, so any later entry with the same path type is
                // never reached.
                if (hints[i].pathType == pathType) {
                    return side == Vector3.left ? hints[i].leftSprite : hints[i].rightSprite;
                }
            }
            return null;
        }
    }
}
