/*
 * A queue that places each accepted indicator on the Stop, Ready or Go anchor according to its
 * next path type, copying the anchor's parent, size, local position and scale. It records the
 * indicator's world position by tap index. When a tap effect is shown, the effect is moved to the
 * recorded position for that input plus tapEffectOffsetPos, and then the base shows it.
 */
using System.Collections.Generic;
using Levels.Path;
using Levels.Utils;
using UnityEngine;

namespace UI.City.Indicators
{
    public class TrafficLightsIndicatorQueue : IndicatorQueueBase
    {

        public RectTransform StopPos;
        public RectTransform ReadyPos;
        public RectTransform GoPos;

        public Vector3 tapEffectOffsetPos;

        public override bool Push(TapIndicator rTran)
        {
            bool push = base.Push(rTran);

            if (push)
            {
                // A path type not listed here leaves the indicator where it is and records no
                // position for it.
                switch (rTran.pathType)
                {
                    case PathType.Go:
	                    SetIndicatorPosition(rTran, GoPos);
                        break;
                    case PathType.Stop:
                    case PathType.Stoped:
	                    SetIndicatorPosition(rTran, StopPos);
                        break;
                    case PathType.Ready:
	                    SetIndicatorPosition(rTran, ReadyPos);
                        break;
                }
            }

            return push;
        }

	    private Dictionary<int,Vector3> indicatorsHistory = new Dictionary<int, Vector3>();

		protected override void ShowTapEffect(TapType tapType, int inputIndex)
	    {
		    // If no position was recorded for this input, the effect stays where it was.
		    if (indicatorsHistory.ContainsKey(inputIndex))
		    {
			    tapEffect.transform.position = indicatorsHistory[inputIndex] + tapEffectOffsetPos;
		    }
		    
		    base.ShowTapEffect(tapType,inputIndex);
	    }

	    private void SetIndicatorPosition(TapIndicator indicator,RectTransform newParent)
	    {
		    // Taking the anchor's parent puts the copied local position, size and scale in the
		    // same space as the anchor.
		    indicator.rt.SetParent(newParent.parent);
		    indicator.rt.sizeDelta = newParent.sizeDelta;
		    indicator.rt.localPosition = newParent.localPosition;
		    indicator.rt.localScale = newParent.localScale;

		    if (!indicatorsHistory.ContainsKey(indicator.TapIndex))
		    {
			    indicatorsHistory.Add(indicator.TapIndex, indicator.transform.position);
		    }
			
		    // The most recent placement for a tap index overwrites any earlier one.
		    indicatorsHistory[indicator.TapIndex] = indicator.transform.position;
	    }

    }

}
