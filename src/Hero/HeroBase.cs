using Levels;
using Levels.Path;
using Levels.Utils;
using UI.City.Indicators;
using UnityEngine;

/// <summary>
/// The runner the player steers. It follows the current PathPart by song time, grades the taps
/// against the part's end and picks the next part from the result.
/// </summary>
public class HeroBase : MonoBehaviour
{
	public bool autoPlay;
	public float InputTapOffset;
	public float InputPerfectOffset;

	[SerializeField]
	private float rotationSpeed = 10f;

	private LevelBase level;
	private PathPart path;
	private bool tapped;
	private bool playing;
	private bool completed;
	private Vector3 outOfWayVector;

	public bool IsLive { get; private set; }

	public void Init(LevelBase level, float time, Vector3 pos, Quaternion rot, PathPart part)
	{
		this.level = level;
		transform.position = pos;
		transform.rotation = rot;
		path = part;
		path.SetPathTime(time);
	}

	public void Restart(Vector3 pos)
	{
		transform.position = pos;
		IsLive = true;
		playing = false;
		tapped = false;
		completed = false;
	}

	public void PlayHero()
	{
		playing = true;
		path.OnStarted?.Invoke();
	}

	public void StopHero()
	{
		playing = false;
	}

	public void Release()
	{
		playing = false;
		level = null;
		path = null;
	}

	public void UpdateTime(float time)
	{
		if (!playing)
			return;

		if (IsLive)
		{
			UpdateInput(time);
			UpdatePath(time);
		}

		if (IsLive)
		{
			Move(time);
		}
		else
		{
			// Off the way the hero keeps the last part's velocity (units per second).
			transform.position += outOfWayVector * Time.deltaTime;
		}
		CameraHolder.INSTANCE.SetPos(transform.position);
	}

	/// <summary>
	/// d is the tap time minus the part's end: within InputPerfectOffset it is Perfect, within
	/// InputTapOffset Good, earlier than that a wrong (Early) tap.
	/// </summary>
	private void UpdateInput(float time)
	{
		if (!path.RequireTap || tapped)
			return;

		bool tap = autoPlay ? time >= path.PathEndTime : Input.GetMouseButtonDown(0);
		if (!tap)
			return;

		PathPart part = path;
		float d = time - part.PathEndTime;
		if (Mathf.Abs(d) <= InputPerfectOffset)
		{
			tapped = true;
			ScoreCounter.instance.RegisterTap(TapType.Perfect, part.TapIndex);
		}
		else if (Mathf.Abs(d) <= InputTapOffset)
		{
			tapped = true;
			ScoreCounter.instance.RegisterTap(TapType.Good, part.TapIndex);
		}
		else if (d < -InputTapOffset)
		{
			ScoreCounter.instance.RegisterTap(TapType.Early, part.TapIndex);
			switch (part.pathWrongTapBehaviour)
			{
				case PathWrongTapBehaviour.JumpToWrongPath:
					ChangePath(part.wrongPath, time, true);
					break;
				case PathWrongTapBehaviour.JumpToOmmitedPath:
					ChangePath(part.ommitedPath, time, true);
					break;
				case PathWrongTapBehaviour.CloseIndicatorsOnly:
					// Closes this tap's indicator too, so the next one shown is the following tap.
					SetNextTapIndex(part.TapIndex + 1);
					break;
			}
		}
	}

	/// <summary>
	/// Hands over as many parts as have ended by this time. An untapped part that needs a tap is
	/// kept for InputTapOffset past its end, then counts as Late.
	/// </summary>
	private void UpdatePath(float time)
	{
		while (IsLive && time >= path.PathEndTime)
		{
			if (!path.RequireTap || tapped)
			{
				if (path.nextPath != null)
				{
					ChangePath(path.nextPath, time, false);
					continue;
				}
				if (path.pathType == PathType.Ending && !completed)
				{
					completed = true;
					level.LevelCompleted();
				}
				return;
			}

			if (time <= path.PathEndTime + InputTapOffset)
				return;

			ScoreCounter.instance.RegisterTap(TapType.Late, path.TapIndex);
			ChangePath(path.ommitedPath, time, true);
		}
	}

	/// <summary>
	/// A null part means there is no way on: the hero dies and drifts along the left part's
	/// outOfWayVector.
	/// </summary>
	private void ChangePath(PathPart part, float time, bool otherBranch)
	{
		if (part == null)
		{
			IsLive = false;
			outOfWayVector = path.outOfWayVector;
			return;
		}

		path = part;
		tapped = false;
		path.SetPathTime(time);
		if (otherBranch)
		{
			SetNextTapIndex(path.TapIndex);
		}
		path.OnStarted?.Invoke();
	}

	private void SetNextTapIndex(int index)
	{
		if (IndicatorsController.instance != null)
		{
			IndicatorsController.instance.SetNextTapIndex(index);
		}
	}

	private void Move(float time)
	{
		transform.position = path.GetPosition(transform.position, time);

		Vector3 lookDir = path.GetLookAtPos(time) - transform.position;
		if (lookDir != Vector3.zero)
		{
			float t = rotationSpeed * path.HeroLookAtMultipler * Time.deltaTime;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookDir), t);
		}
	}
}
