using UnityEngine;
using System;

namespace Utils.GameObjects
{
    public static class GameObjectUtils
    {
        /// <summary>
        /// set game object enable disable by layer 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="enable"></param>
        public static void EnableObjectByLayer(GameObject obj, bool enable, bool UI = false)
        {
            if (UI) {
                SetLayerRecursively(obj, enable ? EnableUILayer : DisableLayer);
                return;
            }

            SetLayerRecursively(obj, enable ? EnableLayer : DisableLayer);
        }

        /// <summary>
        /// Defaults to 0 unless set elsewhere.
        /// </summary>
        public static int EnableLayer;
        public static int EnableUILayer = 5;
        public static int DisableLayer = 12;

        /// <summary>
        /// sets layer to all child game objects
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="newLayer"></param>
        /// <param name="type">if want exclude object witch have same component</param>
        public static void SetLayerRecursively(this GameObject obj, int newLayer, Type type = null)
        {
            if (null == obj) {
                return;
            }
            if (type != null) {

                if (obj.GetComponent(type) == null) {
                    obj.layer = newLayer;
                }
            }
            else {
                obj.layer = newLayer;

            }

            foreach (Transform child in obj.transform) {
                if (null == child) {
                    continue;
                }
                SetLayerRecursively(child.gameObject, newLayer, type);
            }
        }
    }
}
