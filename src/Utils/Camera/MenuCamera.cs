/*
 * Moves the camera to a preset pose whenever the game state changes. While enabled it listens to
 * GameController's state event. On a change it takes the first camSettings entry matching the new
 * state and hands that entry's transform values, duration and ease to the inherited Animate
 * methods.
 */
using UnityEngine;
namespace Utils.Camera
{
    public class MenuCamera : CameraHolder
    {
        /// <summary>
        /// Holds one pose per game state, read from a Transform placed in the scene. States with no
        /// entry leave the camera where it is.
        /// </summary>
        [System.Serializable]
        public struct GameStateCameraSetting
        {
            public GameState gameState;
            public Transform camTransform;
            public float Duration;
            public DG.Tweening.Ease ease;
        }

        public GameStateCameraSetting[] camSettings;

        protected override void OnEnable()
        {
            base.OnEnable();
            InitListeners();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ReleaseListeners();
        }

        void InitListeners()
        {
            // Subscribed on enable and removed on disable, so a disabled menu camera ignores state
            // changes.
            GameController.Instance.OnGameStateChangedEvent += GameStateChanged;
        }

        void ReleaseListeners()
        {
            GameController.Instance.OnGameStateChangedEvent -= GameStateChanged;
        }
        
        void GameStateChanged(GameState state, params object[] args)
        {
            for (int i = 0; i < camSettings.Length; i++) {
                if (camSettings[i].gameState == state) {
                    AnimateLocalPos(camSettings[i].camTransform.localPosition, camSettings[i].Duration, camSettings[i].ease);
                    // Position and scale come from local values, but rotation comes from the
                    // world-space euler angles of camTransform.
                    AnimateRotation(camSettings[i].camTransform.rotation.eulerAngles, camSettings[i].Duration, DG.Tweening.RotateMode.Fast, camSettings[i].ease);
                    AnimateScale(camSettings[i].camTransform.localScale, camSettings[i].Duration, camSettings[i].ease);
                    break;
                }
            }
        }

        /// <summary>
        /// To change cameraSetting while in other videos like Tutorial etc. 
        /// </summary>
        public void CustomCameraAnim(Vector3 targetPos, Vector3 targetRot, Vector3 targetScale, float duration, DG.Tweening.Ease easeType)
        {
            AnimateLocalPos(targetPos, duration, easeType);
            AnimateRotation(targetRot, duration, DG.Tweening.RotateMode.Fast, easeType);
            AnimateScale(targetScale, duration, easeType);
        }
    }
}
