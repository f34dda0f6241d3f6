using System.Collections.Generic;
using Levels;
using Levels.Utils;
using UnityEngine;

namespace UI.City.Indicators
{
	    /// <summary>
	    /// Holds the active indicators of one queue in push order. queue exists only from
	    /// InitElement or ResetElement until LevelExited, and Push/Pop on the null list throw.
	    /// </summary>
	    public abstract class IndicatorQueueBase : MonoBehaviour, IElement
	    {
	        public TapEffect tapEffect;

		    public List<TapIndicator> queue { get; private set; }

	        public virtual bool Push(TapIndicator rTran)
	        {
	            // Null and duplicate indicators are rejected with false.
	            if (!queue.Contains(rTran) && rTran != null)
	            {
	                queue.Add(rTran);
	                return true;
	            }
	            return false;
	        }
	
	        public virtual bool Pop(TapIndicator rTran)
	        {
	            // Returns false if the indicator was not queued.
	            return queue.Remove(rTran);
	        }

	        public virtual void InitElement(LevelBase level)
	        {
                queue = new List<TapIndicator>();
                tapEffect.gameObject.SetActive(true);
				// Expects an IndicatorsController on the parent, otherwise it stores null.
				tapEffect.indicatorsController = transform.parent.GetComponent<IndicatorsController>();
	        }

	        public virtual void UpdateTime(float time) {}

	        public virtual void ResetElement()
	        {
                // Replaces the list without hiding the indicators it held.
                queue = new List<TapIndicator>();
                tapEffect.gameObject.SetActive(true);
	        }

	        public virtual void LevelExited()
	        {
	            queue = null;
                tapEffect.gameObject.SetActive(false);
	        }

	        public void LevelPaused()
	        {
	        }

	        public void LevelResumed()
	        {
	        }

	        public void StartElement(float time)
	        {
	        }

	        public void StopElement()
	        {
	        }
            protected virtual void ShowTappEffect(TapType tapType)
            {
                // Shows only while the effect object is active, which is between InitElement or
                // ResetElement and LevelExited.
                if (tapEffect.gameObject.activeSelf)
                    tapEffect.ShowEffect(tapType);
            }

	        /// <summary>
	        /// Empty here, so subclasses decide what the index overload does.
	        /// </summary>
	        protected virtual void ShowTappEffect(TapType tapType, int inputIndex)
	        {
	        
	        }
	    }

	}
