/*
 * Looks up the PathPart children of this object by time or by index. The parts are gathered once,
 * on first use, in hierarchy order. The tap count is likewise computed once, so parts added later
 * are not seen.
 */
using UnityEngine;

namespace Levels.Path
{
	public class PathController : MonoBehaviour
	{
		public Transform wrongPathsContainer;

		public Material wrongPathMat;

		/// <summary>
		/// Stays null until PathTapCount is first read.
		/// </summary>
		private int? pathTapCount;

		private PathPart[] _paths;

		private PathPart[] paths
		{
			get
			{
				if (_paths == null)
				{
					_paths = GetComponentsInChildren<PathPart>();
				}
				return _paths;
			}
		}

		public int PathTapCount
		{
			get
			{
				if (!pathTapCount.HasValue)
				{
					pathTapCount = 0;
					for (int i = 0; i < paths.Length; i++)
					{
						pathTapCount += paths[i].RequireTap ? 1 : 0;
					}
				}
				return pathTapCount.Value;
			}
		}

		public PathPart GetPathAtTime(float time)
		{
			for (int i = 0; i < paths.Length; i++)
			{
				if (time < paths[i].PathEndTime && time >= paths[i].PathStartTime)
				{
					return paths[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike GetPathAtTime, which returns null, this falls back to the last index when no part
		/// covers the time.
		/// </summary>
		public int GetPathIndexAtTime(float time)
		{
			for (int i = 0; i < paths.Length; i++)
			{
				if (time < paths[i].PathEndTime && time >= paths[i].PathStartTime)
				{
					return i;
				}
			}
			return paths.Length - 1;
		}

		/// <summary>
		/// Any index at or past the count returns the last part.
		/// </summary>
		public PathPart GetPathAtIndex(int index)
		{
			if (index < paths.Length)
			{
				return paths[index];
			}
			return paths[paths.Length - 1];
		}
	}
}
