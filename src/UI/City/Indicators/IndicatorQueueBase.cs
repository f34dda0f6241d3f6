/*
 * Holds a bounded list of TapIndicators parented under this object. It fades its CanvasGroup in
 * while the first indicator plays and fades it out otherwise. Score tap events flash the
 * tapIndicator image in a result colour that tweens back to IdleColor. Push records each accepted
 * indicator's TapIndex, and a tap effect plays only for input indices recorded this way.
 * InitElement subscribes to tap events and LevelExited unsubscribes. ResetElement empties the
 * queue and the history for a new run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Levels.Utils;
using Levels;
using Levels.Elements;
using DG.Tweening;

namespace UI.City.Indicators
{
    /// <summary>
    /// This class controlls one indicators view queue.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class IndicatorQueueBase : MonoBehaviour, IElement
    {
        /// <summary>
        /// Maximum number of indicators held at once; both Push and IsFull compare against it, and
        /// 0 refuses every indicator.
        /// </summary>
        [SerializeField]
        private int Capacity;

        /// <summary>
        /// Filled lazily by the canvasGroup property on first use.
        /// </summary>
        private CanvasGroup _canvasGroup;

        /// <summary>
        /// controll over time of showing the assigned indicator.
        /// </summary>
        public float MinTimeForIndicator = 1f;

        /// <summary>
        /// queue controll speed. acts like show and hide durations.
        /// </summary>
        public float ShowSpeed, HideSpeed;

        /// <summary>
        /// Current indicator queue. this is the container for all active indicators to move together.
        /// </summary>
        protected List<TapIndicator> queue = new List<TapIndicator>();

        /// <summary>
        /// Every TapIndex pushed since the last reset. Pop does not remove entries, so taps for
        /// indicators that already left the queue still count as matching.
        /// </summary>
        List<int> tapIndexesHistory = new List<int>();

        #region tap effect

        public Image tapIndicator;
        public TapEffect tapEffect;
        /// <summary>
        /// Handle to the running colour tween, kept so a new flash can kill the previous one first.
        /// </summary>
        Tween tapIndicatorTween;

        public Color IdleColor, GoodColor, PerfectColor, BadColor;
        public float ColorDuration;

        #endregion

        #region public parameters

        private CanvasGroup canvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    // RequireComponent guarantees the component exists, so this lookup runs once
                    // and the result is cached.
                    _canvasGroup = GetComponent<CanvasGroup>();
                }
                return _canvasGroup;
            }
        }

        /// <summary>
        /// Current queue is playing.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                // Only the first, oldest indicator decides whether the whole queue counts as
                // playing.
                return queue.Count > 0 && queue[0].isPlaying;
            }
        }

        /// <summary>
        /// Indicates if need to disable view for every new BasePathPart. i.e. no need indicators after their pathType change.
        /// </summary>
        public bool IsFull
        {
            get
            {
                return queue.Count >= Capacity;
            }
        }

        /// <summary>
        /// Pushes new indicators to queue. if capacity is available.
        /// </summary>
        /// <param name="rTran">New indicator</param>
        /// <returns>Returns true if indicator succesfully added to queue. otherwise return false. indicators may be refused if this queue is full. </returns>
        public virtual bool Push(TapIndicator rTran)
        {
            // Rejects null, duplicate and over-capacity indicators. The caller learns this from
            // the false return.
            if (rTran != null && queue.Count < Capacity && !queue.Contains(rTran))
            {
                queue.Add(rTran);
                // Reparenting makes the indicator move with the queue, and resetting its local
                // rotation drops any rotation it had under its previous parent.
                rTran.rt.SetParent(transform);
                rTran.rt.localRotation = Quaternion.identity;

                tapIndexesHistory.Add(rTran.TapIndex);
                return true;
            }
            return false;
        }

        public virtual void Pop(TapIndicator rTran)
        {
            // Removes only the list entry; the indicator's parent and its recorded tap index stay
            // as they are.
            if (queue.Contains(rTran))
            {
                queue.Remove(rTran);
            }
        }

        #endregion

        #region tap effect

        void OnTapEventReceived(TapType tapType, int inputIndex)
        {
            switch (tapType)
            {
                case TapType.Perfect:
                    ShowPerfect();
                    break;

                case TapType.Good:
                    ShowGood();
                    break;

                // Early and Late both use BadColor. Any other TapType leaves the colour unchanged
                // but can still reach the tap-effect check below.
                case TapType.Early:
                    ShowBad();
                    break;

                case TapType.Late:
                    ShowBad();
                    break;
            }

            // The colour flash above happens on every tap, but the effect plays only while the
            // queue is playing and the input belongs to an indicator pushed here.
            if (IsPlaying && tapIndexesHistory.Contains(inputIndex))
            {
                ShowTapEffect(tapType, inputIndex);
            }
        }

        /// <summary>
        /// Subclasses can override this overload to use the input index; the base version ignores
        /// it.
        /// </summary>
        protected virtual void ShowTapEffect(TapType tapType, int inputIndex)
        {
            ShowTapEffect(tapType);
        }

        protected virtual void ShowTapEffect(TapType tapType)
        {
            // Skipped while the effect object is inactive, e.g. after LevelExited deactivates it.
            if (tapEffect.gameObject.activeSelf)
                tapEffect.ShowEffect(tapType);
        }

        void ShowGood()
        {
            ShowIndicatorTween(GoodColor);
        }

        void ShowPerfect()
        {
            ShowIndicatorTween(PerfectColor);
        }

        void ShowBad()
        {
            ShowIndicatorTween(BadColor); 
        }

        void ShowIndicatorTween(Color color)
        {
            StopIndicatorTween();

            // The colour jumps to the result colour at once, then DOTween fades it back to
            // IdleColor over ColorDuration.
            tapIndicator.color = color;
            tapIndicatorTween = tapIndicator.DOColor(IdleColor, ColorDuration);
        }

        void StopIndicatorTween()
        {
            if (tapIndicatorTween != null)
                tapIndicatorTween.Kill();

            // Nulled after Kill so repeated stops, as from ResetElement, are harmless.
            tapIndicatorTween = null;
        }

        #endregion

        #region IElement

        public void LevelPaused()
        {
            
        }

        public void LevelResumed()
        {
            
        }

        public virtual void StartElement(float time)
        {
            
        }

        public virtual void StopElement()
        {
            
        }

        public virtual void ResetElement()
        {
            StopIndicatorTween();

            queue.Clear();
            // Hides the queue instantly instead of waiting for the fade-out in UpdateTime.
            canvasGroup.alpha = 0f;
            tapIndexesHistory.Clear();            
            tapEffect.gameObject.SetActive(true);
        }

        public virtual void InitElement(LevelBase level)
        {
            ScoreCounter.instance.OnTapEvent += OnTapEventReceived;
            tapEffect.gameObject.SetActive(true);
            // Assumes this object's parent carries the IndicatorsController the tap effect reports
            // to.
            tapEffect.indicatorsController = transform.parent.GetComponent<IndicatorsController>();
        }

        public virtual void UpdateTime(float time)
        {
            if (IsPlaying)
            {
                if (canvasGroup.alpha < 1f)
                {
                    // Alpha rises by ShowSpeed per second; for example, ShowSpeed 4 reaches full
                    // opacity in about 0.25 s. The else branch pins the value at 1 once it is
                    // reached.
                    canvasGroup.alpha += Time.deltaTime * ShowSpeed;
                }
                else
                {
                    canvasGroup.alpha = 1f;
                }
            }
            else if (canvasGroup.alpha > 0f)
            {
                // Fades out at HideSpeed per second once the queue stops playing or empties; the
                // else branch then pins alpha at 0.
                canvasGroup.alpha -= Time.deltaTime * HideSpeed;
            }
            else
            {
                canvasGroup.alpha = 0f;
            }
        }

        public virtual void LevelExited()
        {
            ScoreCounter.instance.OnTapEvent -= OnTapEventReceived;
            tapEffect.gameObject.SetActive(false);
        }

        #endregion
    }
}
