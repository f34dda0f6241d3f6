/*
 * One entry in the level menu. When enabled, it shows the available or unavailable content
 * depending on whether levelSettings is assigned, lights the first StarsCollected star images and
 * shows the day name. LevelButtonsView calls CheckIfLockLevel with the preceding button, which
 * locks or unlocks this one based on the previous level's Progress. LoadLevel loads a scene only
 * when settings exist and the level is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

using Utils.SceneMagement;
using Levels;

namespace UI.City.Menu
{
    public class LevelButton : MonoBehaviour
    {
        [SerializeField]
        private Image[] Stars;

        [SerializeField]
        private LevelSettings levelSettings;

        [SerializeField]
        private Text dayNumer, dayName;

        [SerializeField]
        private GameObject AvailableContent, UnAvailableContent, lockIcon;

        /// <summary>
        /// Serialized, so a button that CheckIfLockLevel never visits keeps whatever value was set
        /// in the scene.
        /// </summary>
        [SerializeField]
        bool isLocked = false;

        /// <summary>
        /// Called by UI button (click) event
        /// </summary>
        public void LoadLevel()
        {
            // Loads the scene named by the settings; clicks on locked or empty buttons do nothing.
            if (levelSettings != null && !isLocked)
                GameSceneManagement.LoadScene(levelSettings.SceneName);
        }

        void OnEnable()
        {
            Debug.Log("current level " + (levelSettings != null ? levelSettings.name : "none") + " is locked = " + isLocked);

            if (levelSettings != null)
            {
                AvailableContent.SetActive(true);
                UnAvailableContent.SetActive(false);

                var collectedStars = levelSettings.StarsCollected;
                for (int i = 0; i < Stars.Length; i++)
                {
                    // For example, with 2 stars collected and 3 images, indices 0 and 1 are
                    // enabled and index 2 is disabled.
                    if (i < collectedStars)
                    {
                        Stars[i].enabled = true;
                    }
                    else
                    {
                        Stars[i].enabled = false;
                    }
                }

                dayName.text = levelSettings.DayName;
            }
            else
            {
                AvailableContent.SetActive(false);
                UnAvailableContent.SetActive(true);
            }
        }

        /// <summary>
        /// Unlocked only when the previous level's Progress is above zero. Zero or negative locks
        /// it, as does a missing level settings on either button.
        /// </summary>
        public void CheckIfLockLevel(LevelButton previousLevel)
        {
            Debug.Log("current level " + (levelSettings != null ? levelSettings.name : "none") + " checking level " + (previousLevel.levelSettings != null ? previousLevel.levelSettings.Progress : 0f));

            //if device storage data has value in Stars list
            if (levelSettings != null && previousLevel.levelSettings != null && previousLevel.levelSettings.Progress > 0)
            {
                LockLevel(false);
            }
            else
            {
                LockLevel(true);
            }
        }


        //To Lock or Unlock a level
        private void LockLevel(bool doLock)
        {
            if (doLock)
            {
                isLocked = true;
                // When locked, the day number is cleared, the name turns half-transparent black
                // and the lock icon appears.
                dayNumer.text = string.Empty;
                this.dayName.color = new Color(0, 0, 0, 0.5f);
                lockIcon.SetActive(true);
            }
            else
            {
                isLocked = false;
                // The unlock path reads levelSettings, which CheckIfLockLevel has already checked
                // is not null before choosing this branch.
                dayNumer.text = levelSettings.DayNumber.ToString();
                this.dayName.color = new Color(1, 1, 1, 1);
                lockIcon.SetActive(false);
            }
        }

        void OnDisable()
        {

        }
    }
}
