/*
 * Builds a DOTween local-move tween for this object once, at Awake. The target is either a fixed
 * local position or an offset from the position the object had at that time.
 */
using DG.Tweening;
using UnityEngine;

namespace Utils.TweenUtils
{
    public class LocalPosTween : TweenComponentBase
    {
        public float duration;
        public EndPosType endPosType;
        public enum EndPosType { EndPos, ADD };
        public Vector3 endPos;

        bool startPosSet;
        Vector3? _startPos;
        /// <summary>
        /// Captured in Awake, before any tween moves the object, and kept, so ResetTween always
        /// returns to that original spot.
        /// </summary>
        Vector3 startPos {
            get {
                if (!_startPos.HasValue) {
                    _startPos = transform.localPosition;
                }

                return _startPos.Value;
            }
        }

        protected override void InitTween()
        {
            // endPos and endPosType are read only here, so changing them later does not alter the
            // tween already built.
            switch (endPosType) {
                case EndPosType.EndPos:

                    tween = transform.DOLocalMove(endPos, duration);
                break;
                case EndPosType.ADD:
                    // ADD is relative: a start of (1,0,0) with endPos (0,2,0) tweens to (1,2,0).
                    tween = transform.DOLocalMove(startPos + endPos, duration);
                    break;
            }
            
            base.InitTween();
        }

        protected override void Awake()
        {
            _startPos = transform.localPosition;
            base.Awake();
        }

        public override void ResetTween()
        {
            transform.localPosition = startPos;
            base.ResetTween();
        }        
    }
}
