// Stand-in for Unity's Color and Gradient (with its colour and alpha keys).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);

        public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Color LerpUnclamped(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>Keys sorted by time; Evaluate blends the colour keys and the alpha keys linearly, clamped at the ends.</summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>
        /// This stub always blends linearly between keys; Unity's Gradient also has a mode property
        /// whose Fixed setting steps between key colours without blending.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Eval(colorKeys, k => k.time, (k0, k1, t) => Color.Lerp(k0.color, k1.color, t), time, Color.white);
            c.a = Eval(alphaKeys, k => k.time, (k0, k1, t) => Mathf.Lerp(k0.alpha, k1.alpha, t), time, 1f);
            return c;
        }

        static T Eval<K, T>(K[] keys, Func<K, float> timeOf, Func<K, K, float, T> lerp, float time, T none)
        {
            int n = keys.Length, i = 0;
            if (n == 0) return none;
            while (i < n && timeOf(keys[i]) < time) i++;
            if (i == 0 || i == n) return lerp(keys[i == 0 ? 0 : n - 1], keys[i == 0 ? 0 : n - 1], 0f);
            float t0 = timeOf(keys[i - 1]), t1 = timeOf(keys[i]);
            return lerp(keys[i - 1], keys[i], t1 > t0 ? (time - t0) / (t1 - t0) : 1f);
        }
    }
}
