/*
 * Drives one level's play loop. On Awake it collects the TimeAnimator children and sorts them by
 * trigger time, initialises the collectables and IElement children, then resets everything to the
 * start position. Each frame while started and not paused, Update reads the gameplay time from
 * TimeController, advances animators, elements, collectables and the hero, and calls game over
 * once the hero is no longer live. RestartLevel rebuilds the hero, animators, elements and camera
 * from startPosition and leaves the game in TAP_TO_PLAY; PlayLevel then starts the clock and the
 * elements. Game over fades out through levelDirector, and the level only stops when the fade
 * callback runs.
 */
using DG.Tweening;
using Hero.Collectable;
using Levels.Elements;
using Levels.Path;
using Levels.Utils;
using Midi;
using Utils;
using Utils.SceneMagement;
using UnityEngine;

namespace Levels
{
	public class LevelBase : MonoBehaviour
	{
		public delegate void LevelBaseEvent(LevelBase level);
		/// <summary>
		/// Finds the hero among the children only when the serialized reference is empty, and
		/// caches the result in heroBase.
		/// </summary>
		public HeroBase Hero
		{
			get
			{
				if (heroBase == null)
				{
					heroBase = GetComponentInChildren<HeroBase>();
				}
				return heroBase;
			}
		}
		public PathController LevelPathController
		{
			get
			{
				return pathController;
			}
		}
		/// <summary>
		/// This is the last gameplay time read in Update, or the start position's audio time right
		/// after a restart.
		/// </summary>
		public float CurrentTime
		{
			get
			{
				return timeCounter;
			}
		}
		public LevelDirector levelDirector;
		public LevelEffectsMidiReader levelEffectsMidiReader;
		public StartPosition startPosition;
		public float InputEnabledTime;
		public float InputDisabledTime;

		/// <summary>
		/// Both windows are copied to the hero in RestartLevel, so a change takes effect on the
		/// next restart.
		/// </summary>
		[SerializeField]
		private float InputTapOffset = 0.1f;
		[SerializeField]
		private float InputPerfectOffset = 0.05f;

		[SerializeField]
		private HeroBase heroBase;
        /// <summary>
        /// Filled by SetTapTimes from LevelEditor.GenerateLevel and serialized so the times are
        /// kept into play.
        /// </summary>
        [SerializeField, HideInInspector]
        private TapTime[] _tapTimes;
		[SerializeField]
		private PathController pathController;

		private IElement[] levelElements;

		private CollectableBase[] collectableItems;
		/// <summary>
		/// This offset is added to the clock for the animators and the hero, but elements and
		/// collectables get the raw time.
		/// </summary>
		public float ContentTimeOffset;
		public Vector2 bounds;
		public event LevelBaseEvent OnLevelRestarted;

		private float timeCounter;

		private bool started;
		private bool paused;
		private TimeAnimator[] animators;
		/// <summary>
		/// Index of the first animator not yet triggered; the array is sorted by trigger time, so
		/// every animator before this index has already fired.
		/// </summary>
		private int animatorsIndex;
		/// <summary>
		/// Makes GameOver act once per run even though Update calls it every frame while the hero
		/// is dead; PlayLevel and StopLevel clear it.
		/// </summary>
		private bool gameOverTriggered;
		private Vector3 camPos;

        public bool autoPlay;
        private float tmpTapOffset;

		[SerializeField]
		private float CamRotYSPeed;
		[SerializeField]
		private Vector3 camUpVec;

        public void SetTapTimes(TapTime[] tapTimes)
        {
            _tapTimes = tapTimes;
        }

        /// <summary>
        /// Returns null instead of throwing when the index is out of range, e.g. index 5 on a
        /// 5-entry array.
        /// </summary>
        public TapTime? GetTapTime(int index)
        {
            return index >= 0 && index < _tapTimes.Length ? _tapTimes[index] : (TapTime?)null;
        }

		/// <summary>
		/// Starts the clock and the elements at the start position's audio time; it relies on
		/// RestartLevel having already set up the hero and the content.
		/// </summary>
		public void PlayLevel()
		{
			TimeController.instance.Play(startPosition.AudioTime);
			RestartValues();
			started = true;
			gameOverTriggered = false;
			Hero.PlayHero();
            Hero.transform.position = startPosition.HeroPos;
			StartElements(startPosition.AudioTime);
			GameController.Instance.SetGameState(GameState.GAMEPLAY);
		}

		public void LevelCompleted()
		{
			Will_ToAndroid.GameOver();
			ScoreCounter.instance.LevelFinished(LevelSettings.Current);
			GameController.Instance.SetGameState(GameState.LEVEL_COMPLETED);
			Hero.StopHero();
		}

		/// <summary>
		/// Enters PRE_GAME_OVER, starts a fade of 2 and scales the camera to 0.3 over 3; the fade
		/// callback does the actual stop.
		/// </summary>
		public void GameOver()
		{
			if (gameOverTriggered)
				return;

			Will_ToAndroid.GameOver();
			gameOverTriggered = true;
			GameController.Instance.SetGameState(GameState.PRE_GAME_OVER);
			levelDirector.FadeOut(2, 0, GameOverFadeCompleted);
			CameraHolder.INSTANCE.AnimateScale(new Vector3(0.3f, 0.3f, 0.3f), 3, Ease.OutSine);
		}

		/// <summary>
		/// If the level was stopped or restarted during the fade, started is false and the late
		/// callback does not force GAME_OVER.
		/// </summary>
		public void GameOverFadeCompleted()
		{
			if (started)
			{
				GameController.Instance.SetGameState(GameState.GAME_OVER);
				StopLevel();
			}
		}

		/// <summary>
		/// Order matters here. The level is stopped before the time is reset. The hero is set up
		/// with the path at the start time before the animators are reset and the content is run to
		/// that time. Only then are the elements and collectables reset and the state set to
		/// TAP_TO_PLAY. The camera and the time controller are reset after the OnLevelRestarted
		/// listeners run.
		/// </summary>
		public void RestartLevel()
		{
			Will_ToAndroid.Restart();
			ScoreCounter.instance.ResetScore(pathController.PathTapCount);
			StopLevel();
			RestartValues();
			Hero.Init(this, startPosition.AudioTime, startPosition.HeroPos, startPosition.transform.rotation, pathController.GetPathAtTime(startPosition.AudioTime));
			Hero.autoPlay = autoPlay;

            Hero.InputTapOffset = InputTapOffset;
            Hero.InputPerfectOffset = InputPerfectOffset;
			ResetAnimators();
			// Runs the animators up to the start time so that anything triggering before it is
			// already in place when play begins.
			UpdateContent(startPosition.AudioTime);
			ResetElements();
			ResetCollectables();
			Hero.Restart(startPosition.HeroPos);
			GameController.Instance.SetGameState(GameState.TAP_TO_PLAY);

			CameraHolder.INSTANCE.ResetTransform();
            CameraHolder.INSTANCE.transform.rotation = Quaternion.identity;
            CameraHolder.INSTANCE.SetPos(startPosition.HeroPos);
			if (OnLevelRestarted != null)
				OnLevelRestarted(this);
			if (levelEffectsMidiReader != null)
				levelEffectsMidiReader.Restart();
			TimeController.instance.Restart();
			startPosition.SetUpCamera();
		}

		public void StopLevel()
		{
			TimeController.instance.Stop();
			gameOverTriggered = false;
			started = false;
			paused = false;
			StopElements();
		}

		public void ExitLevel()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].LevelExited();
			}
			GameSceneManagement.LoadHomePage();
			Will_ToAndroid.Back();
		}

		/// <summary>
		/// Only tells the elements the level is being left; unlike ExitLevel, it loads no scene.
		/// </summary>
		public void NextLevel()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].LevelExited();
			}
		}

		/// <summary>
		/// While paused the clock stops advancing and Update skips all level work; levelDirector is
		/// told about the pause.
		/// </summary>
		public void Pause()
		{
			Will_ToAndroid.Pause();
			TimeController.instance.Paused = true;
			paused = true;
			levelDirector.LevelPaused();
		}

		/// <summary>
		/// Unlike Pause, this sets the game state back to GAMEPLAY itself.
		/// </summary>
		public void UnPause()
		{
			Will_ToAndroid.Resume();
			TimeController.instance.Paused = false;
			GameController.Instance.SetGameState(GameState.GAMEPLAY);
			paused = false;
			levelDirector.LevelResumed();
		}

		private void RestartValues()
		{
			timeCounter = startPosition.AudioTime;
		}

		/// <summary>
		/// Sorting ascending by EffectiveTriggerTime lets UpdateAnimators move a single index
		/// forward. Array.Sort is not stable, so animators with equal times keep no fixed order
		/// between them.
		/// </summary>
		private void Awake()
		{
			Application.targetFrameRate = 60;
			animators = GetComponentsInChildren<TimeAnimator>();
			System.Array.Sort(animators, delegate(TimeAnimator x, TimeAnimator y)
			{
				if (x.EffectiveTriggerTime > y.EffectiveTriggerTime)
					return 1;
				else if (x.EffectiveTriggerTime < y.EffectiveTriggerTime)
					return -1;
				else
					return 0;
			});

			// The elements must be initialised here because RestartLevel resets them.
			InitElements();
			RestartLevel();
		}

		private void OnDestroy()
		{
			ReleaseElements();
		}

		void OnEnable()
		{
			GameController.Instance.OnGameStateChangedEvent += GameStateChanged;
		}
		void OnDisable()
		{
			GameController.Instance.OnGameStateChangedEvent -= GameStateChanged;
		}
		/// <summary>
		/// A PAUSE state set from elsewhere in the game is routed to Pause here.
		/// </summary>
		void GameStateChanged(GameState state, object[] args)
		{
			if (state == GameState.PAUSE)
			{
				Pause();
			}
		}

		/// <summary>
		/// Time is read once per frame so input, animators, elements and the hero all see the same
		/// value.
		/// </summary>
		private void Update()
		{
			if (started && !paused)
			{
				timeCounter = TimeController.instance.GamePlayTime;

				UpdateInput(timeCounter);
				UpdateContent(timeCounter+ContentTimeOffset);
				UpdateElements();
				Hero.UpdateTime(timeCounter + ContentTimeOffset);

				// This check runs after the hero update, so a death in this frame leads to
				// GameOver in the same frame.
				if (!Hero.IsLive)
				{
					GameOver();
				}
			}
		}

		public bool AutoPlay
        {
            get => autoPlay;
			set
			{
				autoPlay = value;
				heroBase.autoPlay = value;
			}
        }

		/// <summary>
		/// Pressing Q forces game over; the time argument is not used.
		/// </summary>
		private void UpdateInput(float time)
		{
			if (Input.GetKeyDown (KeyCode.Q))
				GameOver ();
		}

		private void UpdateContent(float time)
		{
			UpdateAnimators(time);
		}

		/// <summary>
		/// Updates the current animator; once it reports TriggerState, the index moves on and the
		/// method recurses, so every animator whose time passed fires in the same frame. Example:
		/// with trigger times 1, 2 and 5 at time 3, the first two fire and the index stops on the
		/// third.
		/// </summary>
		private void UpdateAnimators(float time)
		{
			if (animatorsIndex < animators.Length)
			{
				animators[animatorsIndex].UpdateTime(time, false);
				if (animators[animatorsIndex].TriggerState)
				{
					animatorsIndex++;
					UpdateAnimators(time);
				}
			}
		}

		/// <summary>
		/// Rewinds to the first animator, then resets and re-initialises every animator.
		/// </summary>
		private void ResetAnimators()
		{
			animatorsIndex = 0;
			for (int i = 0; i < animators.Length; i++)
			{
				animators[i].ResetAnimation();
				animators[i].Init();
			}
		}

		private void UpdateElements()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].UpdateTime(timeCounter);
			}
			for (int i = 0; i < collectableItems.Length; i++)
			{
				collectableItems[i].UpdateTime(timeCounter);
			}
		}

		private void StartElements(float time)
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].StartElement(time);
			}
		}
		private void StopElements()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].StopElement();
			}
		}

		private void PauseElements()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].LevelPaused();
			}
		}
		private void UnPauseElements()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].LevelResumed();
			}
		}

		private void ResetElements()
		{
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].ResetElement();
			}
		}

		private void ResetCollectables()
		{
			for (int i = 0; i < collectableItems.Length; i++)
			{
				collectableItems[i].Reset();
			}
		}
		/// <summary>
		/// Collectables and elements are looked up only once, so children added later are not
		/// picked up.
		/// </summary>
		private void InitElements()
		{
			collectableItems = GetComponentsInChildren<CollectableBase>();
			for (int i = 0; i < collectableItems.Length; i++)
			{
				collectableItems[i].Init(this);
			}

			levelElements = GetComponentsInChildren<IElement>();
			for (int i = 0; i < levelElements.Length; i++)
			{
				levelElements[i].InitElement(this);
			}
		}

		/// <summary>
		/// Runs from OnDestroy; the null check covers a destroy that comes before InitElements has
		/// run.
		/// </summary>
		private void ReleaseElements()
		{
			Hero.Release();

			if (collectableItems != null)
			{
				for (int i = 0; i < collectableItems.Length; i++)
				{
					collectableItems[i].Release(this);
				}
			}
		}
	}
}
