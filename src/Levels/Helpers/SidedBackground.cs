/*
 * Switches which of several background sides is visible, either instantly or through a transform
 * animation that alternately plays forward and rewinds. Sides being shown stay on a gameplay layer
 * and the rest go to a camera-ignore layer. HideOtherSides is passed as the animation callback.
 * ResetElement forces side 0 without animation.
 */
using Animations;
using Configs;
using Levels.Elements;
using Sirenix.OdinInspector;
using UnityEngine;
using Utils.GameObjects;
using UnityEngine.Events;

namespace Levels.Helpers
{
    public class SidedBackground : MonoBehaviour, IElement
    {
        public Transform[] sides;

        public Vector3 hiddenSideLocalRot;

        public TransformAnimatorController SideChangeAnimation;

        [HideInInspector]
        [SerializeField] int currentSide;

        [HideInInspector]
        [SerializeField] bool rotState;

        public void ShowSide(int index)
        {
            ShowSide(index, true);
        }

        public void ShowSide(int index, bool animate, bool force = false)
        {
            // Operator precedence lets force bypass every check, including the range check.
            // Without force, the index must be in range and differ from the current side.
            if (force || index >= 0 && index < sides.Length && index != currentSide)
            {
                if (animate)
                {
                    // rotState records which end the animation sits at. When it is false, the
                    // incoming side is set to the hidden rotation and the animation plays forward.
                    // When it is true, the side is set upright and the animation rewinds. Either
                    // way the flag then flips.
                    if (!rotState)
                    {
                        sides[index].localRotation = Quaternion.Euler(hiddenSideLocalRot);

                        SideChangeAnimation.PlayAnimations(HideOtherSides);
                    }
                    else
                    {
                        sides[index].localRotation = Quaternion.identity;

                        SideChangeAnimation.RewindAnimations(HideOtherSides);
                    }
                    rotState = !rotState;
                }
                else
                {
                    // Instant path: snaps the animation to its start, clears rotState, shows the
                    // chosen side upright and turns every other side to the hidden rotation.
                    SideChangeAnimation.GoToStart();
                    rotState = false;
                    currentSide = index;
                    HideOtherSides();
                    sides[index].localRotation = Quaternion.identity;

                    for (int i = 0; i < sides.Length; i++)
                    {
                        if (i != index)
                        {
                            sides[i].localRotation = Quaternion.Euler(hiddenSideLocalRot);
                        }
                    }
                }

                // During an animated switch currentSide still holds the outgoing side at this
                // point. Both the outgoing and incoming sides therefore stay on the gameplay layer
                // until the callback hides the others.
                for (int i = 0; i < sides.Length; i++)
                {
                    if (i == index || i == currentSide)
                    {
                        sides[i].gameObject.SetLayerRecursively(LayerConfig.Instance.GamePlay1Index);
                    }
                    else
                    {
                        sides[i].gameObject.SetLayerRecursively(LayerConfig.Instance.CameraIgnoreLayerIndex);
                    }
                }

                currentSide = index;
            }
        }

        private void HideOtherSides()
        {
            for (int i = 0; i < sides.Length; i++)
            {
                if (i != currentSide)
                {
                    sides[i].gameObject.SetLayerRecursively(LayerConfig.Instance.CameraIgnoreLayerIndex);
                }
            }
        }

        public void LevelPaused()
        {

        }

        public void LevelResumed()
        {

        }

        public void StartElement(float time)
        {

        }

        public void StopElement()
        {

        }

        public void ResetElement()
        {
            ShowSide(0, false, true);
        }

        public void InitElement(LevelBase level)
        {

        }

        public void UpdateTime(float time)
        {

        }

        public void LevelExited()
        {

        }
    }
}
