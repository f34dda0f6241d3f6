/*
 * Describes one segment of the hero's path: its time window, end point, type, and links to the
 * next, omitted and wrong-tap segments. Each frame, GetPosition and GetLookAtPos use
 * CalculatePathProgress to turn the level time into a progress fraction. That fraction then
 * becomes a point, either on a Bezier curve or on the straight line from StartPosition to
 * EndPosition. The point can be snapped to the ground with a downward raycast. The Refresh methods
 * update the name, hint sprite, body visibility and wrong-path clone from the editor.
 */
using UnityEngine;
using RalleTix.ObservableEvent;
using Sirenix.OdinInspector;
using Animations;
using Configs;
using DG.Tweening;
using UnityEngine.Events;

namespace Levels.Path
{
    public class PathPart : MonoBehaviour
    {
        [SerializeField]
        TransformAnimatorController[] onStartAnimators;
        [SerializeField] Transform EndPos;
        [SerializeField] float StartTime, Endtime;

        [SerializeField] PathType _pathType;

        [SerializeField] BezierPath posBezier;
        [SerializeField] BezierPath lookAtBezier;
        [SerializeField] Sprite _hintSprite;

        [SerializeField] bool UseRaycastToCheckGround;
        /// <summary>
        /// Reused for every raycast; only the origin changes, and the direction stays straight
        /// down.
        /// </summary>
        Ray groundCheckRay = new Ray(Vector3.zero, Vector3.down);
        RaycastHit groundCheckResult;

        [SerializeField] PathWrongTapBehaviour _pathWrongTapBehaviour;
        [SerializeField] bool requireTap = true;
        public PathPart nextPath;
        public PathPart ommitedPath;
        public PathPart wrongPath;

        public UnityEvent OnStarted;

        [SerializeField] float _heroLookAtMultipler = 1;

        [SerializeField] float _maxPathChangeDuration = 0.3f;

        public int TapIndex;


        Vector3 startPosOffset = new Vector3(0f, 0.5f, 0f);
        [SerializeField] OutOfWayType outOfWayType;
        /// <summary>
        /// Cached on first read and never cleared, so later changes to the end point or the times
        /// do not update it.
        /// </summary>
        Vector3? _outOfWayVector;

        public float LookAtTimeOffset = 0.2f;

        float progress;

        public float HeroLookAtMultipler => _heroLookAtMultipler;

        public float MaxPathChangeDuration => _maxPathChangeDuration;
        public Sprite hintSprite => _hintSprite;

        public PathWrongTapBehaviour pathWrongTapBehaviour => _pathWrongTapBehaviour;

        public bool ControlledByBezier => posBezier != null;

        public PathType pathType { get => _pathType; set => _pathType = value; }

        /// <summary>
        /// Whether a tap is needed is read from the next segment, not this one. With no next
        /// segment, no tap is needed.
        /// </summary>
        public bool RequireTap => nextPath != null ? nextPath.requireTap : false;

        public Vector3 outOfWayVector
        {
            get
            {
                switch (outOfWayType)
                {
                    case OutOfWayType.StartToEnd:
                        if (!_outOfWayVector.HasValue)
                        {
                            // This is the average velocity over the segment: the start-to-end
                            // vector divided by PathDuration. For example, a 6-unit move over 2
                            // seconds gives 3 units per second.
                            Vector3 vector = EndPos.position - transform.position;
                            float durationInv = 1 / PathDuration;
                            Vector3 durationScaler = new Vector3(durationInv, durationInv, durationInv);
                            vector.Scale(durationScaler);
                            _outOfWayVector = vector;
                        }

                        break;
                    case OutOfWayType.StartToEndNextPath:
                        if (!_outOfWayVector.HasValue)
                        {
                            if (nextPath != null)
                            {
                                _outOfWayVector = nextPath.outOfWayVector;
                            }
                            else
                            {
                                _outOfWayVector = Vector3.zero;
                            }
                        }

                        break;
                }

                return _outOfWayVector.Value;
            }
        }
        public Transform pathBody;

        public Vector3 StartPosition => transform.position + startPosOffset;

        /// <summary>
        /// Non-moving path types end where they start, so their Distance is 0.
        /// </summary>
        public Vector3 EndPosition => PathTypeUtils.IsNotMovingPath(pathType) ? StartPosition : EndPos.position;

        public Vector3 EndPositionLocal => PathTypeUtils.IsNotMovingPath(pathType) ? StartPosition : EndPos.localPosition;

        public float PathDuration => PathEndTime - PathStartTime;

        public float PathStartTime => StartTime;

        public float Distance => PathTypeUtils.IsNotMovingPath(pathType) ? 0 : EndPos.localPosition.z;
        public float PathEndTime => Endtime;

        public void SetStartTime(float time)
        {
            StartTime = time;
        }

        public void SetEndTime(float time)
        {
            Endtime = time;
        }

        Vector3 _startPos;
        Vector3 _startLocalPos;

        public void SetStartPos(Vector3 startPos)
        {
            _startPos = startPos;
            _startLocalPos = transform.InverseTransformPoint(_startPos);
        }

        float pathTimeOffset;
        public void SetPathTime(float time)
        {
            // Records how far the given time lies past StartTime. CalculatePathProgress then
            // starts counting from that time and spreads progress over the rest of the duration.
            pathTimeOffset = time - StartTime;
        }

        public void RefreshFromEditor()
        {
            // The hint, wrong-path and name refreshes need a PathController parent; the body state
            // is refreshed either way.
            PathController _pathController = GetComponentInParent<PathController>();
            if (_pathController != null)
            {
                RefreshHintSprite();
                RefreshWrongPathBehaviour(_pathController);
                RefreshName();
            }
            RefreshBodyState();
        }

        public void RefreshWrongPathBehaviour(PathController pc)
        {
            switch (pathWrongTapBehaviour)
            {
                case PathWrongTapBehaviour.JumpToWrongPath:
                    // JumpToWrongPath makes one clone of this object under the controller's
                    // wrong-paths container. Every mesh in the clone gets the wrong-path material,
                    // and the clone is linked back here. Later refreshes reuse the existing clone.
                    if (wrongPath == null)
                    {
                        wrongPath = Instantiate(gameObject).GetComponent<PathPart>();
                        wrongPath.transform.SetParent(pc.wrongPathsContainer);
                        wrongPath.transform.position = transform.position;
                    }

                    foreach (MeshRenderer mr in wrongPath.GetComponentsInChildren<MeshRenderer>())
                    {
                        mr.sharedMaterial = pc.wrongPathMat;
                    }

                    wrongPath.wrongPath = this;

                    break;
                case PathWrongTapBehaviour.CloseIndicatorsOnly:
                case PathWrongTapBehaviour.JumpToOmmitedPath:
                    // The other two behaviours remove an existing clone at once. The field then
                    // compares equal to null under Unity's destroyed-object check.
                    if (wrongPath != null)
                    {
                        DestroyImmediate(wrongPath.gameObject);
                    }
                    break;
            }
        }

        public void RefreshBodyState()
        {
            // Activated first, so the body ends up active for moving types and inactive for
            // non-moving ones.
            pathBody.gameObject.SetActive(true);
            if (PathTypeUtils.IsNotMovingPath(pathType))
            {
                pathBody.gameObject.SetActive(false);
            }
        }

        public void RefreshName()
        {
            // Every digit in the format is optional, so 12.5 becomes "12.5" and 0.25 becomes
            // ".25".
            string startTimeString = PathStartTime.ToString("##.###");

            name = pathType.ToString() + " " + startTimeString;
        }

        public void RefreshHintSprite()
        {
            if (nextPath != null)
            {
                _hintSprite = HintsConfig.GetSprite(nextPath.pathType, Vector3.right);
                // Defaults to the right-hand hint. A Normal segment whose next segment turns left,
                // giving a negative signed angle about the up axis, gets the left-hand hint
                // instead.
                if (pathType == PathType.Normal && Vector3.SignedAngle(transform.forward, nextPath.transform.forward, Vector3.up) < 0)
                {
                    _hintSprite = HintsConfig.GetSprite(nextPath.pathType, Vector3.left);
                }
            }
        }

        public float CalculatePathProgress(float time)
        {
            // Example: StartTime 10 and Endtime 14 with no offset turn time 11 into 0.25. After
            // SetPathTime(12) the offset is 2, so time 13 gives (13 - 12) / (4 - 2) = 0.5. Times
            // at or before the effective start give 0, and progress is not clamped, so it exceeds
            // 1 past the end.
            float localTimeRelativeToPath = time - (PathStartTime + pathTimeOffset);

            float pathProgress = 0f;

            if (localTimeRelativeToPath > 0f)
            {
                pathProgress = localTimeRelativeToPath / (PathDuration - pathTimeOffset);
            }

            return pathProgress;
        }

        public Vector3 GetLookAtPos(float time)
        {
            // A look-at curve uses the plain time. Otherwise progress is taken LookAtTimeOffset
            // seconds ahead, so the look-at point leads the position.
            if (lookAtBezier != null)
            {
                float pathProgress = CalculatePathProgress(time);

                return lookAtBezier.GetPositionByTime(pathProgress);
            }

            var pathProgress_  = CalculatePathProgress(time + LookAtTimeOffset);

            if (posBezier != null)
            {
                return posBezier.GetPositionByTime(pathProgress_);
            }

            // Ending segments stop at their end point instead of extrapolating past it.
            if (pathType == PathType.Ending && pathProgress_ >= 1f)
            {
                pathProgress_ = 1f;
            }

            // Two-point types go straight to their end point: progress below 1 is raised to 1, and
            // progress above 1 is left as it is.
            if (PathTypeUtils.IsTwoPointsPath(pathType))
            {
                if (pathProgress_ < 1f)
                {
                    pathProgress_ = 1f;
                }
            }

            var toEnd = EndPosition - StartPosition;
            toEnd.Scale(new Vector3(pathProgress_, pathProgress_, pathProgress_));

            return PhysicPosition(StartPosition + toEnd);
        }

        /// <summary>
        /// Moves currentPos part of the way toward the progress-based target each frame, rather
        /// than placing it on the target.
        /// </summary>
        public Vector3 GetPosition(Vector3 currentPos, float time)
        {
            Vector3 targetPos = StartPosition;

            var pathProgress = CalculatePathProgress(time);

            if (posBezier != null)
            {
                targetPos = posBezier.GetPositionByTime(pathProgress);
            }
            else
            {
                if (pathType == PathType.Ending && pathProgress >= 1f)
                {
                    pathProgress = 1f;
                }

                if (PathTypeUtils.IsTwoPointsPath(pathType))
                {
                    if (pathProgress < 1f)
                    {
                        pathProgress = 1f;
                    }
                }

                var toEnd = EndPosition - StartPosition;
                toEnd.Scale(new Vector3(pathProgress, pathProgress, pathProgress));

                targetPos = StartPosition + toEnd;
            }

            // timeLeft is the gap between now and the moment that this progress maps to on the
            // window from the effective start to Endtime. It is floored at one frame, so the
            // division below stays finite.
            var timeLeft = Mathf.Abs(Mathf.LerpUnclamped(StartTime + pathTimeOffset, Endtime, pathProgress) - time);

            if (timeLeft <= Time.deltaTime)
            {
                timeLeft = Time.deltaTime;
            }

            var vectorToEnd = targetPos - currentPos;
            // The step fraction is deltaTime / timeLeft. At the one-frame floor the whole
            // remaining vector is covered. For example, timeLeft 0.1 with deltaTime 0.02 moves a
            // fifth of the way.
            float scaleFactor = (1 / timeLeft) * Time.deltaTime;
            var durationScaler = new Vector3(scaleFactor, scaleFactor, scaleFactor);
            vectorToEnd.Scale(durationScaler);

            return PhysicPosition(currentPos + vectorToEnd);
        }

        public Vector3 PhysicPosition(Vector3 pos)
        {
            if (UseRaycastToCheckGround)
            {
                groundCheckRay.origin = pos;

                // Casts down up to 20 units against the ground layer mask. On a hit only Y
                // changes. On a miss, including ground further than 20 units below, the point
                // comes back unchanged.
                if (Physics.Raycast(groundCheckRay, out groundCheckResult, 20f, (int)LayerConfig.Instance.GroundLayer))
                {
                    pos.y = groundCheckResult.point.y;
                }
            }

            return pos;
        }

        enum OutOfWayType
        {
             StartToEnd,
             StartToEndNextPath
        }
    }

    /// <summary>
    /// Static category checks on PathType that the path methods branch on. A type can belong to
    /// several categories; for example, Stoped counts as a light-indicator, a non-moving and a
    /// two-point type.
    /// </summary>
    public class PathTypeUtils
    {
        public static bool UseLightIndicator(PathType type)
        {
            switch (type)
            {
                case PathType.Left:
                case PathType.Right:
                case PathType.Jump:
                case PathType.Stoped:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsNotMovingPath(PathType type)
        {
            switch (type)
            {
                case PathType.Ready:
                case PathType.Stoped:
                case PathType.Stop:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTwoPointsPath(PathType type)
        {
            switch (type)
            {
                case PathType.Left:
                case PathType.Normal:
                case PathType.Right:
                case PathType.Stoped:
                    return true;
                default:
                    return false;
            }
        }
    }
}
