/*
 * Turns a 0..1 slider value into a camera pose between two reference transforms and passes it to
 * the menu camera's CustomCameraAnim, together with animTime and easeType. The touch controller
 * calls MoveCameraWithSlider every frame while the user drags, so each call replaces the target of
 * the one before.
 */
using UnityEngine;
using DG.Tweening;
using Utils.Camera;

public class MenuMapCamera : MonoBehaviour
{
    public MenuCamera mainCamera;
    public Transform startPosition;
    public Transform endPosition;
    public Ease easeType;
    public float animTime = 0.1f;

    private Vector3 targetPos;
    private Vector3 targetRot;
    private Vector3 targetScale;

    void Awake()
    {
    }
    /// <summary>
    /// Calculates camera destination based on slider
    /// </summary>
    /// <param name="val">Slider value</param>
    private void CalculateSliderPoints(float val)
    {
        // Position and scale use local values, while rotation lerps the world-space Euler angles;
        // a value of 0.5 gives the midpoint of each.
        targetPos = Vector3.Lerp(startPosition.localPosition, endPosition.localPosition, val);
        targetRot = Vector3.Lerp(startPosition.rotation.eulerAngles, endPosition.rotation.eulerAngles, val);
        targetScale = Vector3.Lerp(startPosition.localScale, endPosition.localScale, val);
    }
    /// <summary>
    /// Animates camera based on slider info
    /// </summary>
    /// <param name="sliderValue">Slider value</param>
    public void MoveCameraWithSlider(float sliderValue)
    {
        CalculateSliderPoints(sliderValue);
        mainCamera.CustomCameraAnim(targetPos, targetRot, targetScale , animTime, easeType);
    }
}
