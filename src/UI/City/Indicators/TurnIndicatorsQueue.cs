/*
 * A queue that scrolls indicators from start toward end. Each pushed indicator begins at start.
 * Every UpdateTime eases the first indicator toward end and each later one toward the spot one
 * rect height below the one before it. Each indicator is scaled by the square of its relative
 * closeness to end.
 */
using UnityEngine;
using Levels;

namespace UI.City.Indicators
{
	public class TurnIndicatorsQueue : IndicatorQueueBase
	{
		public RectTransform start;
		public RectTransform end;

		public float scrollSpeed;

		private Vector2 tmpPos;
		private float startEndDist;

		public override bool Push(TapIndicator rTran)
		{
			bool push = base.Push(rTran);	
			
			if(push){
				rTran.rt.localPosition = start.localPosition;
			}

			return push;
		}

		public override void ResetElement()
		{
			transform.localRotation = Quaternion.identity;
			base.ResetElement();
		}

		public override void InitElement(LevelBase level)
		{
            // UpdateTime divides by this cached distance, so InitElement has to run first and
            // start and end must differ.
            startEndDist = Vector3.Distance(start.localPosition, end.localPosition);
            base.InitElement(level);
		}

        public override void UpdateTime(float time)
        {
            tmpPos = end.localPosition;

            for (int i = 0, max = queue.Count; i < max; i++)
            {
	            // The factor depends on the frame: with scrollSpeed 5 and a 0.02 s frame, the
	            // indicator covers 10% of the remaining gap.
	            queue[i].rt.localPosition = Vector2.Lerp(queue[i].rt.localPosition, tmpPos, Time.deltaTime * scrollSpeed);

                // Example: distance 100 with the indicator 40 from end gives 0.6, which squared is
                // a scale of 0.36.
                var scalemod = (startEndDist - Vector3.Distance(queue[i].rt.localPosition, end.localPosition)) / startEndDist;
                scalemod *= scalemod;
                queue[i].rt.localScale = new Vector3(scalemod, scalemod, scalemod);

	            tmpPos = queue[i].rt.localPosition;
                // Subtracting the height makes the next indicator line up below this one.
                tmpPos.y -= queue[i].rt.rect.height;
            }
            base.UpdateTime(time);
        }

        public override void LevelExited()
        {
            base.LevelExited();
        }
    }
}
