/*
 * Gives access to the gameplay camera. Instance searches the scene on first use and caches what it
 * finds. Camera caches the Camera on the same object, which RequireComponent keeps present. Either
 * lookup runs again whenever its cached reference reads null.
 */
using UnityEngine;

namespace Core.GameCamera
{
    /// <summary>
    /// Marks the camera that renders gameplay, so render settings can reach it.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class GamePlayCamera : MonoBehaviour
    {
        private static GamePlayCamera _instance;
        public static GamePlayCamera Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<GamePlayCamera>();
                }
                return _instance;
            }
        }

        private Camera _camera;
        public Camera Camera {
            get {
                if (_camera == null) {
                    _camera = GetComponent<Camera>();
                }
                return _camera;
            }
        }
    }
}
