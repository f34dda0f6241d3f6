using DG.Tweening;
using UnityEngine;

/// <summary>
/// Holds the gameplay camera in nested containers: the holder follows a position, and scale,
/// rotation and offset are tweened on their own containers, each kind replacing its previous tween.
/// </summary>
public class CameraHolder : MonoBehaviour
{
    public static CameraHolder INSTANCE;

    public Transform ScaleContainer;
    public Transform RotatorContainer;
    public Transform OffsetContainer;

    private Tween scaleTween;
    private Tween rotationTween;
    private Tween offsetTween;
    private Tween localPosTween;

    protected virtual void OnEnable()
    {
        INSTANCE = this;
    }

    protected virtual void OnDisable()
    {
        if (INSTANCE == this)
        {
            INSTANCE = null;
        }
    }

    public void AnimateScale(Vector3 scale, float duration, Ease ease)
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        scaleTween = ScaleContainer.DOScale(scale, duration).SetEase(ease);
    }

    /// <summary>
    /// rotation is the world rotation, in euler angles, that the rotator container turns to.
    /// </summary>
    public void AnimateRotation(Vector3 rotation, float duration, RotateMode mode, Ease ease)
    {
        if (rotationTween != null)
        {
            rotationTween.Kill();
        }
        rotationTween = RotatorContainer.DORotate(rotation, duration, mode).SetEase(ease);
    }

    public void AnimateOffset(Vector3 offset, float duration, Ease ease)
    {
        if (offsetTween != null)
        {
            offsetTween.Kill();
        }
        offsetTween = OffsetContainer.DOLocalMove(offset, duration).SetEase(ease);
    }

    /// <summary>
    /// Moves the holder itself in its parent's space.
    /// </summary>
    public void AnimateLocalPos(Vector3 localPos, float duration, Ease ease)
    {
        if (localPosTween != null)
        {
            localPosTween.Kill();
        }
        localPosTween = transform.DOLocalMove(localPos, duration).SetEase(ease);
    }

    /// <summary>
    /// Stops the container tweens and puts the containers back to unit scale, no rotation and no
    /// offset.
    /// </summary>
    public void ResetTransform()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
        }
        if (rotationTween != null)
        {
            rotationTween.Kill();
        }
        if (offsetTween != null)
        {
            offsetTween.Kill();
        }
        ScaleContainer.localScale = Vector3.one;
        RotatorContainer.localRotation = Quaternion.identity;
        OffsetContainer.localPosition = Vector3.zero;
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }
}
