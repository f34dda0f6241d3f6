/*
 * Serializable wrapper around a single time value, so the inspector shows it.
 */
namespace Levels
{
	[System.Serializable]
	public struct TapTime
	{
		public float time;
	}
}
