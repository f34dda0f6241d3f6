/*
 * A per-level settings asset holding the scene name, day info, star thresholds and audio track
 * ids. It also reads and writes progress, stars and unlock state through UserDataManager. Each
 * saved key is the scene name plus a fixed suffix, so two assets with the same scene name share
 * saved data. Setting Progress stores only higher values and recomputes the stars from the
 * thresholds.
 */
using UnityEngine;
using Configs;
using Utils;

namespace Levels
{
	[System.Serializable]
	[CreateAssetMenu(fileName = "LevelSettings", menuName = "Settings/LevelSettings", order = 1)]
	public class LevelSettings : ScriptableObject
	{
		[SerializeField]
		private string sceneName;
		[SerializeField]
		private int dayNumber;
		[SerializeField]
		private string dayName;
		/// <summary>
		/// Progress is checked against these from star 3 down to star 1, so the thresholds should
		/// rise from star 1 to star 3.
		/// </summary>
		[SerializeField, Range(0f, 1f)]
		private float star1Percents;
		[SerializeField, Range(0f, 1f)]
		private float star2Percents;
		[SerializeField, Range(0f, 1f)]
		private float star3Percents;
		[SerializeField]
		private string[] audioTracksId;

		//const

		private const string _StarsCollectedDataName = "_StarsCollectedDataName";
		private const string _IsUnlockedDataName = "_IsUnlockedDataName";
		private const string _ProgressDataName = "_ProgressDataName";

		//Properties

		public static LevelSettings Current
		{
			get
			{
				return LevelSettingsConfig.Instance.Current;
			}
		}

		/// <summary>
		/// Example: scene "Level1" gives the key "Level1_StarsCollectedDataName".
		/// </summary>
		private string StarsCollectedDataName
		{
			get
			{
				return SceneName + _StarsCollectedDataName;
			}
		}
		private string IsUnlockedDataName
		{
			get
			{
				return SceneName + _IsUnlockedDataName;
			}
		}
		private string ProgressDataName
		{
			get
			{
				return SceneName + _ProgressDataName;
			}
		}
		public float Progress
		{
			get
			{
				return UserDataManager.Instance.LoadFloat(ProgressDataName, 0);
			}
			set
			{
				// Values lower than or equal to the saved progress are ignored, so saved progress
				// only rises. Example: with thresholds 0.3, 0.6 and 0.9, a value of 0.7 gives 2
				// stars.
				if (value > Progress)
				{
					UserDataManager.Instance.Save(ProgressDataName, value);
					if (value >= star3Percents)
						StarsCollected = 3;
					else if (value >= star2Percents)
						StarsCollected = 2;
					else if (value >= star1Percents)
						StarsCollected = 1;
					else
						StarsCollected = 0;
				}
			}
		}
		public string SceneName
        {
			get
            {
				return sceneName;
            }
        }
		public string DayName
		{
			get
			{
				return dayName;
			}
		}
		public int DayNumber
		{
			get
			{
				return dayNumber;
			}
		}
		/// <summary>
		/// Reads 0 when nothing is saved; only the Progress setter writes it.
		/// </summary>
		public int StarsCollected
		{
			get
			{
				return UserDataManager.Instance.LoadInt(StarsCollectedDataName, 0);

			}
			private set
			{
				UserDataManager.Instance.Save(StarsCollectedDataName, value);
			}
		}

		/// <summary>
		/// Reads false when nothing is saved; nothing in this class sets it.
		/// </summary>
		public bool IsUnlocked
		{
			get
			{
				return UserDataManager.Instance.LoadBool(IsUnlockedDataName, false);
			}
		}
		public float Star1Percents
		{
			get
			{
				return star1Percents;
			}
		}

		public float Star2Percents
		{
			get
			{
				return star2Percents;
			}
		}
		public float Star3Percents
		{
			get
			{
				return star3Percents;
			}
		}
		public string[] AudioIDs
		{
			get
			{
				return audioTracksId;
			}
		}
	}
}
