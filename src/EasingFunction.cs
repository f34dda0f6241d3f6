/*
 * Maps a progress value from 0 to 1 onto start through end along a chosen curve. GetEasingFunction
 * picks the float curve, and the Vector3 and Quaternion getters wrap it so every axis, or the
 * rotation, follows the same eased progress.
 */
using UnityEngine;

/// <summary>
/// Easing curves from start to end for a progress value going from 0 to 1.
/// </summary>
public static class EasingFunction
{
    public enum Ease
    {
        Linear,
        OutSine
    }

    public delegate float Function(float start, float end, float value);

    public delegate Vector3 Vector3Function(Vector3 start, Vector3 end, float value);

    public delegate void QuaternionFunction(Quaternion start, Quaternion end, float value, out Quaternion result);

    public static float Linear(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value);
    }

    public static float OutSine(float start, float end, float value)
    {
        // end becomes the distance, so value 0 gives start and 1 gives end; at 0.5 the sine is
        // about 0.707, so the result is 70.7% of the way.
        end -= start;
        return end * Mathf.Sin(value * (Mathf.PI * 0.5f)) + start;
    }

    public static Function GetEasingFunction(Ease easingFunction)
    {
        switch (easingFunction)
        {
            case Ease.OutSine:
                return OutSine;
            default:
                return Linear;
        }
    }

    /// <summary>
    /// Eases each axis with the same curve.
    /// </summary>
    public static Vector3Function GetEasingVector3Function(Ease easingFunction)
    {
        Function function = GetEasingFunction(easingFunction);
        return (start, end, value) => new Vector3(function(start.x, end.x, value), function(start.y, end.y, value), function(start.z, end.z, value));
    }

    /// <summary>
    /// Interpolates the rotation by the eased progress.
    /// </summary>
    public static QuaternionFunction GetEasingQuaternionFunction(Ease easingFunction)
    {
        Function function = GetEasingFunction(easingFunction);
        // Easing from 0 to 1 yields the curve's fraction, which Quaternion.Lerp then uses as its
        // blend.
        return (Quaternion start, Quaternion end, float value, out Quaternion result) => result = Quaternion.Lerp(start, end, function(0f, 1f, value));
    }
}
