/*
 * Drives one level node on the level map: it shows the node's lock state, collected stars and a
 * selection marker, and it loads the level's scene. An outside touch handler calls OnSelect and
 * OnDeselect, and LevelMapController calls CheckIfLockLevel on it during its own Awake, which runs
 * before this Start. OnSelect returns true when a tap selects the node and false when the node was
 * already highlighted, which the caller treats as a request to load. The marker pulse uses a
 * DOTween scale tween, and icons bob through a coroutine that runs for as long as the icon stays
 * active.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Levels;
using UnityEngine;
using Utils.SceneMagement;

public class LevelMapButton : MonoBehaviour
{
    public LevelMapController buttonsController;
    [Space(20)]
    public GameObject marker;
    public GameObject markerHiglight;
    public GameObject lockIcon;
    public GameObject isPlayableIcon;
    public GameObject isUnplayableIcon;
    [Space(20)]
    public LevelSettings levelSettings;
    public List<MeshRenderer> fullStars;
    public List<MeshRenderer> emptyStars;

    [Space(20)]
    public bool isHighlighted;
    public bool isLocked;

    private Tween markerTween;
    public float animationDistance = 0.5f;
    /// <summary>
    /// Added to the x and z scale of the highlight when a pulse starts; y is left as it is.
    /// </summary>
    public float scaleAnimOffset;
    /// <summary>
    /// Rest scale of the highlight, which each pulse tweens back to.
    /// </summary>
    private Vector3 defMarkerSize;
    private Vector3 markerScalesize;

    #region LevelInfo
    // Called before the first frame update
    void Start()
    {
        // Stars of other levels are shown through LockLevel; a level with DayNumber 1 shows its
        // stars here.
        if(levelSettings.DayNumber == 1)
        {
            ShowStars(true);
        }
        // Captured once, so a pulse that is cut short still returns to the authored scale rather
        // than to a mid-tween one.
        defMarkerSize = markerHiglight.transform.localScale;
    }
    // Called once per frame
    void Update()
    {
    }
    #endregion


    #region LevelControl
    // Called when player select buttons
    public bool OnSelect()
    {

        // A tap on an already highlighted node returns false so the caller loads it; a locked node
        // only replays its pulse as feedback.
        if (isHighlighted)
        {
            if (isLocked)
            {
                AnimateMarkerHighlight();
            }
            return false;
        }
        AnimateMarkerHighlight();
        isHighlighted = true;

        // A locked node gets only the highlight, with no bobbing marker, and the play button is
        // hidden.
        if(isLocked)
        {
            markerHiglight.SetActive(true);
            ShowPlayButton(false);
        }
        else
        {
            marker.SetActive(true);
            markerHiglight.SetActive(true);
            // The bob stops when OnDeselect deactivates the marker.
            StartCoroutine(AnimateIcon(marker));
            ShowPlayButton(true);
        }
        return true;
    }
    // Called when player click another button
    public void OnDeselect()
    {
        isHighlighted = false;
        marker.SetActive(false);
        markerHiglight.SetActive(false);
    }
    public void CheckIfLockLevel(LevelMapButton previousLevel)
    {
        // Any progress above zero on the previous level unlocks this one.
        if (previousLevel.levelSettings.Progress > 0)
        {
            LockLevel(false);
        }
        else
        {
            LockLevel(true);
        }
    }
    private void LockLevel(bool doLock)
    {
        if (doLock)
        {
            isLocked = true;
            isPlayableIcon.SetActive(false);
            isUnplayableIcon.SetActive(true);
            lockIcon.SetActive(true);
            ShowStars(false);
            // The lock icon bobs until unlocking deactivates it, which ends the coroutine and
            // restores its position.
            StartCoroutine(AnimateIcon(lockIcon));
        }
        else
        {
            isPlayableIcon.SetActive(true);
            isUnplayableIcon.SetActive(false);
            isLocked = false;
            lockIcon.SetActive(false);
            ShowStars(true);
        }
    }
    /// <summary>
    /// With 3 fullStars and 2 stars collected, full stars 0 and 1 and empty star 2 are enabled;
    /// emptyStars is indexed the same way, so it needs at least as many entries as fullStars.
    /// </summary>
    private void ShowStars(bool doShow)
    {
        if (levelSettings != null)
        {
            if (doShow)
            {
                int starsCollected = levelSettings.StarsCollected;
                for (int i = 0; i < fullStars.Count; i++)
                {
                    if (i < starsCollected)
                    {
                        fullStars[i].enabled = true;
                    }
                    else
                    {
                        emptyStars[i].enabled = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < fullStars.Count; i++)
                {
                    fullStars[i].enabled = false;
                    emptyStars[i].enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Shows or hides the play button
    /// </summary>
    private void ShowPlayButton(bool doShow)
    {
        buttonsController.AnimateUIButton(doShow);
    }
    /// <summary>
    /// Locked levels and nodes without settings do nothing.
    /// </summary>
    public void LoadLevel()
    {
        if (levelSettings != null && !isLocked)
        {
            GameSceneManagement.LoadScene(levelSettings.SceneName);
        }
    }
    #endregion

    #region Animations
    private void AnimateMarkerHighlight()
    {
        // With the rest scale at (1,1,1) and an offset of 0.2, the highlight jumps to (1.2,1,1.2)
        // and then shrinks back over 0.5 s.
        markerScalesize = new Vector3(defMarkerSize.x + scaleAnimOffset, defMarkerSize.y, defMarkerSize.z + scaleAnimOffset);
        // Killing the running tween first keeps two scale tweens from fighting when taps come in
        // quickly.
        if (markerTween != null)
            markerTween.Kill();
        markerHiglight.transform.localScale = markerScalesize;
        markerTween = markerHiglight.transform.DOScale(defMarkerSize, 0.5f);

    }
    /// <summary>
    /// The icon moves sin(time*5) times animationDistance above and below its start position, which
    /// gives a cycle of about 1.26 s.
    /// </summary>
    IEnumerator AnimateIcon(GameObject iconObj)
    {
        Vector3 posRef = new Vector3(iconObj.transform.localPosition.x, iconObj.transform.localPosition.y, iconObj.transform.localPosition.z);
        while (iconObj.activeInHierarchy)
        {
            float offsetY = Mathf.Sin(Time.time * 5.0f) * animationDistance;
            iconObj.transform.localPosition = new Vector3(posRef.x, posRef.y + offsetY, posRef.z);
            yield return null;
        }
        // Puts the icon back at the position it had when the bob started.
        iconObj.transform.localPosition = posRef;
    }
    #endregion


}
