/*
 * An object that exposes its GameObject and accepts a trigger time.
 */
using UnityEngine;

namespace Levels.Elements
{
    public interface ITriggerTimeElement
    {
        GameObject gameObject { get; }

        void SetTriggerTime(float time);
    }
}
