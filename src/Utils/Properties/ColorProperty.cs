using UnityEngine;

namespace Utils.Properties
{
    /// <summary>
    /// A named material colour.
    /// </summary>
    [System.Serializable]
    public struct ColorProperty
    {
        public string Name;
        public Color Value;
    }
}
