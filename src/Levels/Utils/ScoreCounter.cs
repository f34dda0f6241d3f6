/*
 * Lazily created singleton that scores taps and tracks whether the level is completed, raising
 * events on changes. Perfect adds 2, Good adds 1 and Late subtracts 1 but never below 0. The
 * maximum is 2 per expected tap, and LevelFinished stores the score divided by that maximum as
 * progress.
 */
using Levels;
using UnityEngine;

namespace Levels.Utils
{
	public class ScoreCounter
	{
		public delegate void TapEvent(TapType tapType, int inputIndex);

		public delegate void ScoreChanged(int score, int maxScore);

		public delegate void LevelCompletedValueChangedEvent(bool flag);

		private static ScoreCounter _instance;

		private int _score;

		private int _maxScore;

		private bool _levelCompleted;

		public static ScoreCounter instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ScoreCounter();
				}
				return _instance;
			}
		}

		public event TapEvent OnTapEvent;

		public event ScoreChanged OnScoreChanged;

		public event LevelCompletedValueChangedEvent OnLevelCompletedValueChangedEvent;

		/// <summary>
		/// Other tap types leave the score unchanged but still raise OnTapEvent.
		/// </summary>
		public void RegisterTap(TapType tapType, int inputIndex)
		{
			switch (tapType)
			{
			case TapType.Perfect:
				Score += 2;
				break;
			case TapType.Good:
				Score++;
				break;
			case TapType.Late:
				if (Score > 0)
				{
					Score--;
				}
				break;
			}
			if (this.OnTapEvent != null)
			{
				this.OnTapEvent(tapType, inputIndex);
			}
		}

		/// <summary>
		/// value is the number of expected taps, e.g. 20 gives a maximum of 40; setting Score
		/// raises OnScoreChanged even when it was already 0.
		/// </summary>
		public void ResetScore(int value)
		{
			LevelCompleted = false;
			_maxScore = value * 2;
			Score = 0;
		}

		/// <summary>
		/// For example, 30 of 40 stores a progress of 0.75.
		/// </summary>
		public void LevelFinished(LevelSettings levelSettings)
		{
			LevelCompleted = true;
			levelSettings.Progress = (float)_score / _maxScore;
		}

		public int Score
		{
			get
			{
				return _score;
			}
			private set
			{
				_score = value;
				if (this.OnScoreChanged != null)
				{
					this.OnScoreChanged(_score, _maxScore);
				}
			}
		}

		public bool LevelCompleted
		{
			get
			{
				return _levelCompleted;
			}
			// The event is raised only when the flag actually changes.
			private set
			{
				if (value != _levelCompleted)
				{
					_levelCompleted = value;
					if (this.OnLevelCompletedValueChangedEvent != null)
					{
						this.OnLevelCompletedValueChangedEvent(value);
					}
				}
			}
		}
	}
}
