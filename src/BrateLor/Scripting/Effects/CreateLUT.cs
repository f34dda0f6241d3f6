/*
 * Bakes a Gradient or AnimationCurve into a lookup texture one pixel high and steps pixels wide.
 * The two endpoints are written directly and the interior pixels are sampled at even steps. Each
 * call destroys the texture passed by ref and replaces it with a new one.
 */
using UnityEngine;
using System;

namespace BrateLor.Scripting.Effects
{
	public static class CreateLUT
	{
		/// <summary>
		/// Replaces any previous texture with a steps x 1 strip, sampled evenly from 0 to 1. With
		/// steps 4, pixels sample 0, 1/3, 2/3 and 1.0.
		/// </summary>
		public static void fromGradient(int steps, Gradient gradient, ref Texture2D texture)
		{
			if (texture) UnityEngine.Object.Destroy(texture);

			texture = new Texture2D(steps, 1);
			
			texture.SetPixel(0, 0, gradient.Evaluate(0.0f));
			texture.SetPixel(steps - 1, 0, gradient.Evaluate(1.0f));
			
			for (int i = 1; i < steps - 1; ++i)
			{
				Color color = gradient.Evaluate((float)i / (steps - 1));
                texture.SetPixel(i, 0, color);
			}
			
			// Apply uploads the SetPixel writes; without it the texture would not show the sampled
			// values.
			texture.Apply();
		}
		
		/// <summary>
		/// Uses the same sampling as fromGradient, but puts the curve value in alpha with RGB at 0.
		/// With steps 1, pixel 0 is written twice and keeps the value at 1.0.
		/// </summary>
		public static void fromAnimationCurve(int steps, AnimationCurve curve, ref Texture2D texture)
		{
			if (texture) UnityEngine.Object.Destroy(texture);

			texture = new Texture2D(steps, 1);
			
			texture.SetPixel(0, 0, new Color(0, 0, 0, curve.Evaluate(0.0f)));
			texture.SetPixel(steps - 1, 0, new Color(0, 0, 0, curve.Evaluate(1.0f)));
			
			for (int i = 1; i < steps - 1; ++i)
			{
				float value = curve.Evaluate((float)i / (steps - 1));
				texture.SetPixel(i, 0, new Color(0, 0, 0, value));
			}
			
			texture.Apply();
		}
	}
}
