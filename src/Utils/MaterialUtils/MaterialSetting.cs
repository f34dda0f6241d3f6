/*
 * Stores named float and color values for one material and writes them to it, or blends two such
 * sets into a given material.
 */
using UnityEngine;
using Utils.Properties;

namespace Utils.MaterialUtils
{
    [System.Serializable]
    public struct MaterialSetting
    {
        public Material mat;
        public FloatProperty[] FloatValues;
        public ColorProperty[] ColorValues;
        public void Apply()
        {
            for (int i = 0; i < FloatValues.Length; i++) {
                mat.SetFloat(FloatValues[i].Name, FloatValues[i].Value);
            }
            for (int i = 0; i < ColorValues.Length; i++) {
                mat.SetColor(ColorValues[i].Name, ColorValues[i].Value);
            }

        }

        /// <summary>
        /// Pairs entries by index and takes the property names from start, so end must list the
        /// same properties in the same order. For example, a start float of 0 and an end of 10 at
        /// progress 0.3 writes 3.
        /// </summary>
        public static void Lerp(Material mat, MaterialSetting start, MaterialSetting end, float progress)
        {
            for (int i = 0; i < start.FloatValues.Length; i++) {
                mat.SetFloat(start.FloatValues[i].Name, Mathf.Lerp(start.FloatValues[i].Value, end.FloatValues[i].Value, progress));
            }

            for (int i = 0; i < start.ColorValues.Length; i++) {
                mat.SetColor(start.ColorValues[i].Name, Color.Lerp(start.ColorValues[i].Value, end.ColorValues[i].Value, progress));
            }

        }
    }
}
