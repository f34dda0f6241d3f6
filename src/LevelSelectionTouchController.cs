/*
 * Turns mouse or touch input on the level menu into node selection and map scrolling. A press
 * casts a ray from the main camera, and a hit on a "LevelButton" object either selects that node
 * (deselecting the one before it) or, on a second tap, loads its level. While the button is held,
 * vertical drag moves a 0..1 value that is fed to MenuMapCamera each frame. Input is turned off as
 * soon as the game leaves the MENU state, and turned back on 0.3 s after the game enters it.
 */
using UnityEngine;

/// <summary>
/// Logic for player touch/mouse interaction on the game
/// </summary>
[RequireComponent(typeof(MenuMapCamera))]
public class LevelSelectionTouchController : MonoBehaviour
{
    /// <summary>
    /// Gates both tapping and dragging; the game-state handler keeps it in step.
    /// </summary>
    bool isInMenu = true;

    LevelMapButton currButton;
    LevelMapButton levelButtonTemp;
    MenuMapCamera mapCamera;
    /// <summary>
    /// True from a press until the release.
    /// </summary>
    bool isTracking;
    
    float initPos;
    float mousePos;
    /// <summary>
    /// Camera slider position; it is clamped to 0..1 before each use.
    /// </summary>
    float realPos;
    float diff;

    private void Awake()
    {
        mapCamera = gameObject.GetComponent<MenuMapCamera>();
        GameController.Instance.OnGameStateWillChange += OnStateWillChange;
    }    
    private void OnDestroy()
    {
        GameController.Instance.OnGameStateWillChange -= OnStateWillChange;
    }
    private void OnStateWillChange(GameState current, GameState changeState, ref bool preventChange)
    {
        // Input stops at once when the game leaves the menu.
        if(current == GameState.MENU)
        {
            isInMenu = false;
            initPos = 0;
            diff = 0;
        }
        if(changeState == GameState.MENU)
        {
            // The delay turns input back on only after the state switch has settled.
            Invoke("GoInMenu", 0.3f);
        }
    }
    
    //Checking if player is touching button
    void Update()
    {
        if (isTracking && isInMenu && mapCamera != null)
        {
            // The clamp runs before the value is used, so a drag that overshoots is corrected on
            // the next frame.
            if(realPos >= 1)
            {
                realPos = 1;
            }
            if(realPos <= 0)
            {
                realPos = 0;
            }
            mapCamera.MoveCameraWithSlider(realPos);
            // Moving the pointer from 0.5 to 0.6 of the screen height adds 1.5*(0.5-0.6) = -0.15,
            // so an upward drag moves the slider toward 0.
            realPos += 1.5f * (mousePos - (Input.mousePosition.y / Screen.height));
            mousePos = Input.mousePosition.y / Screen.height;          
        }
        //press left mouse button
        if (Input.GetMouseButtonDown(0) && isInMenu)
        {
            // A mask of 1 hits only layer 0.
            int layerMask = 1;
            RaycastHit touchHit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out touchHit, Mathf.Infinity, layerMask))
            {
                Debug.Log(touchHit.collider.gameObject.name);
                if (touchHit.collider.gameObject.tag == "LevelButton")
                {
                    currButton = touchHit.collider.gameObject.GetComponent<LevelMapButton>();
                    // A first tap deselects the node selected before; a tap on the node that is
                    // already highlighted returns false and loads its level.
                    if (currButton.OnSelect())
                    {
                        if (levelButtonTemp != null)
						{
                            Will_ToAndroid.Select();
                            levelButtonTemp.OnDeselect();
                        }
						levelButtonTemp = currButton;
                    }
                    else
                    {
                        currButton.LoadLevel();
                    }
                }
            }
            // This is set on every press, hit or not, so drag deltas are measured from the press
            // point.
            mousePos = Input.mousePosition.y / Screen.height;
            isTracking = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isTracking = false;
        }
    }
    void GoInMenu()
    {
        isInMenu = true;
    }
    /// <summary>
    /// Deselects both the current and the remembered node.
    /// </summary>
    void ClearButtons()
    {
        if (currButton != null)
        {
            currButton.OnDeselect();
        }
        if (levelButtonTemp != null)
        {
            levelButtonTemp.OnDeselect();
        }
    }
    /// <summary>
    /// Loads the current level, called by hint button
    /// </summary>
    public void LoadCurrentLevel() 
    {
        Will_ToAndroid.Play();
        // Needs a node tapped beforehand; LoadLevel itself refuses locked levels.
        currButton.LoadLevel(); 
    }
}
