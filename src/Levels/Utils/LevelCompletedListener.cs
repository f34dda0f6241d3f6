/*
 * Relays ScoreCounter's level-completed flag to one of two UnityEvents while enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Utils
{
	public class LevelCompletedListener : MonoBehaviour
	{
		public UnityEvent LevelCompleted;

		public UnityEvent LevelNotCompleted;

		private void OnEnable()
		{
			ScoreCounter.instance.OnLevelCompletedValueChangedEvent += LevelCompletedValueChanged;
			// Fires once straight away with the current value, so the events also reflect a state
			// set before enabling.
			LevelCompletedValueChanged(ScoreCounter.instance.LevelCompleted);
		}

		private void OnDisable()
		{
			ScoreCounter.instance.OnLevelCompletedValueChangedEvent -= LevelCompletedValueChanged;
		}

		private void LevelCompletedValueChanged(bool flag)
		{
			if (flag)
			{
				if (LevelCompleted != null)
				{
					LevelCompleted.Invoke();
				}
			}
			else if (LevelNotCompleted != null)
			{
				LevelNotCompleted.Invoke();
			}
		}
	}
}
