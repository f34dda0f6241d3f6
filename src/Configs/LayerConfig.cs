using System;
using UnityEngine;

namespace Configs
{
    [Serializable]
    [CreateAssetMenu(fileName = "LayerConfig", menuName = "Configs/LayerConfig", order = 2)]
    public class LayerConfig : ScriptableObject
    {
        public const string configPath = "Configs/LayerConfig";
        private static LayerConfig instance;
        public static LayerConfig Instance {
            get {
                if (instance == null) {
                    instance = LoadFromResources();
                }
                return instance;
            }
        }

        [SerializeField]
        private int gamePlay1Index;
        [SerializeField]
        private int cameraIgnoreLayerIndex;
        [SerializeField]
        private LayerMask groundLayer;

        /// <summary>
        /// Layer of the side of the background the gameplay camera shows.
        /// </summary>
        public int GamePlay1Index {
            get { return gamePlay1Index; }
        }
        /// <summary>
        /// Layer the gameplay camera does not render.
        /// </summary>
        public int CameraIgnoreLayerIndex {
            get { return cameraIgnoreLayerIndex; }
        }
        /// <summary>
        /// Layers the path parts raycast against to find the ground.
        /// </summary>
        public LayerMask GroundLayer {
            get { return groundLayer; }
        }

        private static LayerConfig LoadFromResources() {
            return Resources.Load(configPath) as LayerConfig;
        }
    }
}
