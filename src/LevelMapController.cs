/*
 * Collects the child LevelMapButton components when it wakes, locks each one based on the node
 * before it, and switches the path objects between them to match. It also slides the shared play
 * button between a shown and a hidden local position, and on show it tints the button's Image
 * toward highlightColor and then back to defColor.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelMapController : MonoBehaviour
{
    [SerializeField]
    private LevelMapButton[] buttons;
    public GameObject[] lockedPaths;
    public GameObject[] unlockedPaths;
    public float buttonUIanimTime = 0.5f;

    public GameObject playButton;
    private Image      playButtonHighlight;
    public Color highlightColor;
    public Color defColor;

    private Tween animTween;
    private Tween highlightTween;
    public Vector3 buttonUiShowPos;
    public Vector3 buttonUiHidePos;
    void Awake()
    {
        // Hierarchy order decides which node counts as each node's predecessor.
        buttons = GetComponentsInChildren<LevelMapButton>();
        playButtonHighlight = playButton.GetComponent<Image>();
        CheckIfLevelsUnlocked();
    }

    private void CheckIfLevelsUnlocked()
    {
        // Index 0 has no predecessor, so its lock state stays as it was set in the editor.
        for (int i = 1; i < buttons.Length; i++)
        {
            buttons[i].CheckIfLockLevel(buttons[i - 1]);
        }
        // Path i-1 reflects the lock state of button i, so each path array needs Length-1 entries.
        for (int i = 1; i < buttons.Length; i++)
        {
            bool locked = buttons[i].isLocked;
            lockedPaths[i - 1].SetActive(locked);
            unlockedPaths[i - 1].SetActive(!locked);
        }
    }
    public void AnimateUIButton(bool doShow)
    {
        if (animTween != null)
            animTween.Kill();
        // Stopping a flash part way would leave the button tinted, so the color is reset to
        // defColor.
        if(highlightTween != null)
        {
            highlightTween.Kill();
            playButtonHighlight.color = defColor;
        }
        Debug.Log("animating " + doShow.ToString());
        if (doShow)
        {

            animTween = playButton.transform.DOLocalMove(buttonUiShowPos, buttonUIanimTime);
            highlightTween = playButtonHighlight.DOColor(highlightColor, buttonUIanimTime).
                OnComplete(() => 
                {
                    // The fade back starts only after the tint reaches highlightColor, so each
                    // show gives one flash.
                    playButtonHighlight.DOColor(defColor, buttonUIanimTime);
                });
        }
        else
        {
            animTween = playButton.transform.DOLocalMove(buttonUiHidePos, buttonUIanimTime);
        }
    }
}
