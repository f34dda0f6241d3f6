/*
 * Scales the circle from startScale to unit scale as progress goes from 0 to 1.
 */
using UnityEngine;

namespace UI.City.Indicators
{
	public class TapLightIndicatorHint : TapIndicatorHintBase
	{
		public Transform circle;
		public Vector3 startScale;

		public override void UpdateProgress(float progress)
		{
			circle.localScale = Vector3.Lerp(startScale, Vector3.one, progress);
		}
	}
}
