/*
 * A hint that slides the left and right indicators from their start positions to the local origin,
 * and grows the backgrounds from the start size to the end size, as progress goes from 0 to 1.
 */
using UnityEngine;

namespace UI.City.Indicators
{
	public class TapIndicatorHint : TapIndicatorHintBase
	{
		public Vector3 RightIndicatorStartPos;
		public Transform RightIndicator;

		public Vector3 LeftIndicatorStartPos;
		public Transform LeftIndicator;

		public RectTransform leftBackground;
		public RectTransform rightBackground;

		public Vector2 startBackgroundSize;
		public Vector2 endBackgroundSize;

		public override void UpdateProgress(float progress)
		{
			RightIndicator.localPosition = Vector3.Lerp(RightIndicatorStartPos,Vector3.zero,progress);
			LeftIndicator.localPosition = Vector3.Lerp(LeftIndicatorStartPos,Vector3.zero,progress);
			leftBackground.sizeDelta = Vector2.Lerp(startBackgroundSize,endBackgroundSize,progress);
			// The right background copies the left one's size, so the two always match.
			rightBackground.sizeDelta = leftBackground.sizeDelta;
			
		}
	}
}
