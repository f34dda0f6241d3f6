using Levels;
using Levels.Elements;
using Levels.Path;
using UnityEngine;
using UnityEngine.UI;
using Levels.Utils;
using Utils.GameObjects;

namespace UI.City.Indicators
{
    /// <summary>
    /// A pooled UI indicator for one upcoming tap. Show takes the part's hint sprite, sets showTime
    /// to the part's end time minus the duration, pushes itself onto the queue, picks a hint for
    /// the next path type and subscribes to tap events. While the game state is GAMEPLAY,
    /// UpdateTime makes it visible after showTime and advances the hint's progress. After TapTime,
    /// or after a Good or Perfect tap with the matching index, Hide unsubscribes, pops it from the
    /// queue and returns it to the pool. Visibility is set through CanvasGroup alpha, not by
    /// deactivating the object.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasGroup))]
    public class TapIndicator : GameObjectPoolItem, IElement
    {
        private float timeIndicatorDuration;
	    public TapIndicatorHintBase[] hints;

	    private TapIndicatorHintBase hint;

        [SerializeField]
        private Image HintImage;

        private float showTime;
        private bool isActivated;
        private float timeIndicatorProgress;
        private PathPart _pathPart;

        private bool _isPlaying = false;

        private IndicatorQueueBase queue;

        private CanvasGroup _canvasGroup;

	    private RectTransform _rt;


	    public PathType pathType
	    {
		    // Reads the next path of the current part, so it needs a part set by Show; Hide clears
		    // _pathPart.
		    get { return _pathPart.nextPath.pathType; }
	    }
	    
	    public int TapIndex
	    {
		    // Unlike TapTime and pathType, this falls back to 0 when no part is set.
		    get { return _pathPart != null ? _pathPart.TapIndex : 0; }
	    }

	    public float TapTime
	    {
		    get { return _pathPart.PathEndTime; }
	    }

        public bool isPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                _isPlaying = value;
                canvasGroup.alpha = (value ? 1 : 0);
            }
        }

        private CanvasGroup canvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                }
                return _canvasGroup;
            }
        }

	    public RectTransform rt
	    {
		    get
		    {
			    if (_rt == null)
			    {
				    _rt = GetComponent<RectTransform>();
			    }
			    return _rt;
		    }
	    }

        public void Show(IndicatorQueueBase queue,PathPart part, float duration)
        {
            if (part.hintSprite != null)
            {
                HintImage.sprite = part.hintSprite;
            }
            else
            {
                // Without a hint sprite the indicator goes straight back to the pool without
                // joining a queue or subscribing, so a later Hide finds queue null and does
                // nothing.
                ReturnObjectToPool();
                return;
            }

            isActivated = true;
            isPlaying = false;
            _pathPart = part;
            timeIndicatorDuration = duration;
            // For example, PathEndTime 10 and duration 2 give showTime 8.
            showTime = part.PathEndTime - timeIndicatorDuration;
            
            this.queue = queue;
            queue.Push(this);

            // Every hint is hidden first, and the last hint valid for this path type is the one
            // kept, or none.
            hint = null;
            for (int i = 0; i < hints.Length; i++)
            {
                hints[i].Show(false);
                if (hints[i].ValidFor(pathType))
                {
                    hint = hints[i];
                }
            }

            if (hint != null)
            {
                hint.Show(true);
            }

	        // Hide removes this subscription; calling Show twice without a Hide in between would
	        // subscribe the handler twice.
	        ScoreCounter.instance.OnTapEvent += TapEvent;
        }

        private void TapEvent(TapType tapType, int inputIndex)
        {
	        if (inputIndex == TapIndex)
	        {
		        // Early and Late taps leave the indicator in place, and it then expires at
		        // TapTime.
		        if (tapType == TapType.Good || tapType == TapType.Perfect)
		        {
			        Hide();
		        }
            }
        }

        public void Hide()
        {
            // A non-null queue marks an indicator that is shown, so repeated calls to Hide do
            // nothing.
            if (queue != null)
            {
	            ScoreCounter.instance.OnTapEvent -= TapEvent;
                isActivated = false;
                queue.Pop(this);
				ReturnObjectToPool();

                queue = null;
                _pathPart = null;
            }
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

        public void ResetElement()
        {
	        Hide();    
        }

        public void InitElement(LevelBase level)
        {
        }

        public void UpdateTime(float time)
        {
            // With showTime 8, TapTime 10 and duration 2, time 9 gives progress 0.5, and time 10.1
            // hides the indicator.
            if ((GameController.Instance.CurrentGameState==GameState.GAMEPLAY) && isActivated && (time > showTime))
            {
                if (time > TapTime)
                {
                    isPlaying = false;
                    Hide();
                    return;
                }
                
                isPlaying = true;
                // Clamp01 keeps the progress between 0 and 1, the range the hints interpolate
                // over.
                timeIndicatorProgress = Mathf.Clamp01((time - showTime) / timeIndicatorDuration);
	            if (hint != null)
	            {
		            hint.UpdateProgress(timeIndicatorProgress);
	            }
            }
        }

        public void LevelExited()
        {
        }
    }
}
