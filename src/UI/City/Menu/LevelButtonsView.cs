/*
 * Horizontal level carousel. Awake gathers the child LevelButtons, unlocks each from the one
 * before it and jumps without animation to the last selected index saved through UserDataManager.
 * Next and Prev step that index. Show slides this transform so the chosen button sits at local x
 * 0, saves the index and disables the prev or next button at either end.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI.City.Menu
{
    public class LevelButtonsView : MonoBehaviour
    {
        /// <summary>
        /// Storage key for the carousel's last selected index.
        /// </summary>
        const string LastSelectedLevelDataName = "LastSelectedLevelDataName";

        LevelButton[] buttons; // the index of each level is setted up in the scene.

        int currentIndex
        {
            get
            {
                if (!_currentIndex.HasValue)
                {
                    // Loaded once on the first read, defaulting to 0. After that the cached value
                    // is used, and each assignment saves the new index.
                    _currentIndex = UserDataManager.Instance.LoadInt(LastSelectedLevelDataName, 0);
                }
                return _currentIndex.Value;
            }
            set
            {
                _currentIndex = value;
                UserDataManager.Instance.Save(LastSelectedLevelDataName, _currentIndex.Value);
            }
        }

        int? _currentIndex = null;

        public Button prev, next;

        Vector3 animRefVec = new Vector3();
        AnimatedVector3 anim;

        void Awake()
        {
            // Buttons are collected in hierarchy order, and that order is what the indices and the
            // unlock chain follow.
            buttons = GetComponentsInChildren<LevelButton>();
            CheckIfLevelsUnlocked();
            Show(currentIndex, false);
        }

        /// <summary>
        /// Called by UI button (click) event.
        /// </summary>
        public void Next()
        {
            Show(currentIndex + 1);
        }

        /// <summary>
        /// Called by UI button (click) event.
        /// </summary>
        public void Prev()
        {
            Show(currentIndex - 1);
        }

        /// <summary>
        /// Get the level by index.
        /// </summary>
        /// <param name="index"></param>
        public void Show(int index, bool animate = true)
        {
            // Out-of-range indices are ignored, so Next at the last button does nothing. A saved
            // index beyond the current buttons also leaves Awake's initial Show doing nothing.
            if (index >= 0 && index < buttons.Length)
            {
                Show(buttons[index], animate);
            }
        }

        void Show(LevelButton level, bool animate = true)
        {
            // Setting this property also saves the index, so every shown level becomes the
            // remembered selection.
            currentIndex = System.Array.IndexOf(buttons, level);

            if (animate)
            {
                if (anim == null)
                {
                    // Created on the first animated show and reused afterwards, with an OutSine
                    // ease.
                    anim = new AnimatedVector3();
                    anim.ease = EasingFunction.Ease.OutSine;
                    anim.Init();
                }

                anim.startValue = transform.localPosition;
                // For a button at local x 600, the container moves to x -600 so that button lands
                // at the centre. The container's y and z are reset to 0.
                anim.endValue = new Vector3(-level.transform.localPosition.x, 0f, 0f);
                anim.Play(0.5f, 0f);
            }
            else
            {
                transform.localPosition = new Vector3(-level.transform.localPosition.x, 0f, 0f);
            }

            // Both buttons are re-enabled first, then the one at each end of the range is turned
            // off again.
            next.interactable = prev.interactable = true;

            if (currentIndex <= 0)
            {
                prev.interactable = false;
            }

            if (currentIndex >= buttons.Length - 1)
            {
                next.interactable = false;
            }
        }
        void Update()
        {
            if (anim != null)
            {
                // The position is written only when Evaluate returns true, so an idle animation
                // leaves the transform alone.
                if (anim.Evaluate(Time.deltaTime, ref animRefVec))
                {
                    transform.localPosition = animRefVec;
                }
            }
        }
        #region Local Methods
        /* Check if level is unlocked and achieved
         */
        void CheckIfLevelsUnlocked()
        {
            // Starts at 1 because each button needs a predecessor. The first button is never
            // checked and keeps its serialized lock state.
            for (int i = 1; i < buttons.Length; i++)
            {
                buttons[i].CheckIfLockLevel(buttons[i - 1]);
            }
        }

        #endregion
    }
}
