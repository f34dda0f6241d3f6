/*
 * Plays a level's music as a chain of native Android audio sections, one ID slot for each entry in
 * LevelSettings.Current.AudioIDs, and tracks audio latency reported by AudioCalibration.
 * PlaySoundtrack hands a section index to PlayAndroidAudio, which rewinds and plays that section
 * and then starts CheckAudioTime. That coroutine waits for the section's switch time and calls
 * PlaySoundtrack with the next index. The first switch records fixedLatency and a table of later
 * switch times 16 s apart, which SeekToPlayingSection reuses after resume or turbo. Pausing works
 * through volume, turbo uses its own sound ID, and InitAudio and ReleaseAudio bracket the IDs
 * through _loaded.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Levels.Elements;
using PelviNia.AndroidNativeAudio;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace Levels
{
	public class LevelSoundtrack : MonoBehaviour, IElement
	{
		public enum AudioTracks
		{
			intro,
			music1,
			music2,
			music3,
			music4,
			music5,
			music6,
			music7,
			music8,
			music9,
			music10,
			music11,
			music12,
			outro
		}

		private const string LoadAndPlayMethodName = "LoadAndPlay";

		private string currentSoundtrackString = "intro";

		/// <summary>
		/// Seconds taken off the game clock in GameplayTime on top of the measured latency, scaled
		/// by Time.timeScale.
		/// </summary>
		private float additionalLatency = 0.05f;

		/// <summary>
		/// Native ID of the section currently selected; -1 means none, and most native calls are
		/// guarded by a check for a value of 0 or more.
		/// </summary>
		private int MusicID = -1;

		private int tempID = -1;

		private int releaseMusicID = -1;

		private List<string> audioPathsData;

		/// <summary>
		/// One native ID per audio path, indexed by section; the last index is treated as the final
		/// section in PlayAndroidAudio.
		/// </summary>
		public List<int> audioMusicIDList = new List<int>();

		private float audioSummedTime;

		private AudioClip ResourcesLoadAudioClip;

		private int turboSoundID = -1;

		private bool _loaded;

		public float PercentDurationOffset;

		public float VolumeFadeInDuration = 2f;

		public float VolumeFadeOutDuration = 2f;

		public float MaxVolume = 1f;

		private float androidSoundDuration;

		private float androidCurrentTime;

		private float gameplayTime;

		private float currentLatency;

		private float targetLatency;

		/// <summary>
		/// currentLatency frozen at the first section switch and added to the seek position in
		/// SeekToPlayingSection.
		/// </summary>
		private float fixedLatency;

		private bool androidAudioPlaying;

		private bool audioStopped;

		private bool headStoreEnabled;

		private bool isLevelFinished;

		private Tween volumeTween;

		private float _volume;

		/// <summary>
		/// Gameplay times at which each section starts; rebuilt at the first switch with one slot
		/// per section.
		/// </summary>
		private float[] changeTimes = new float[4];

		private Coroutine checkAudioCoroutine;

		private float pausedTime;

		public bool pauseAfterLoading;

		private float targetTime;

		private bool playInBackground;

		private float prevVolume = -1f;

		private WWW audioData;

		private bool isLoadingAudioData;

		public float MenuStartTime;

		public float MenuEndTime;

		public float MenuFadeIn;

		public float MenuFadeOut;

		private bool playMenuMusic;

		private bool waitingForRelease;

		public bool isCoomingSoonTrack;

		public bool updateSynchro;

		public bool doNotUpdate;

		private int timeCheckCount;

		private bool menuMusicSynchronized;

		private float menuMusicStartTime;

		private float menuMusicTime;

		public bool IsPaused { get; private set; }

		public float LevelSpeed { get; set; }

		public bool Loaded => _loaded;

		public float Volume
		{
			get
			{
				return _volume;
			}
			// The value is always stored, but it reaches the native player only while a section is
			// selected.
			set
			{
				_volume = value;
				if (MusicID >= 0)
				{
					ANAMusic.setVolume(MusicID, _volume);
				}
			}
		}

		public float CurrentTime
		{
			get
			{
				return androidCurrentTime;
			}
			// Converts seconds to the milliseconds the native seek takes, e.g. 2.5 s becomes 2500.
			set
			{
				if (MusicID >= 0)
				{
					ANAMusic.seekTo(MusicID, (int)(value * 1000f));
				}
			}
		}

		/// <summary>
		/// Game clock minus both latencies, e.g. GamePlayTime 10, currentLatency 0.1,
		/// additionalLatency 0.05 and timeScale 1 give 9.85.
		/// </summary>
		public float GameplayTime => TimeController.instance.GamePlayTime - currentLatency * Time.timeScale - additionalLatency * Time.timeScale;

		public float Duration => androidSoundDuration / 1000f;

		public int Percent => GetPercentForTime(CurrentTime);

		private void Awake()
		{
			GameController.Instance.OnGameStateChangedEvent += OnStateChangeSpecialActions;
		}

		private void Start()
		{
		}

		public void LevelPaused()
		{
			Pause();
		}

		public void LevelResumed()
		{
			Resume();
		}

		public void StartElement(float time)
		{
		}

		public void StopElement()
		{
			StopCheckAudioTime();
			StopCoroutine("RestoreAudioCoro");
		}

		/// <summary>
		/// Calibration and sound are stopped only when audio is loaded; ReleaseAudio clears
		/// _loaded, so the following InitAudio rebuilds the lists.
		/// </summary>
		public void ResetElement()
		{
			if (_loaded)
			{
				AudioCalibration.Instance.StopAllCoroutines();
				AudioCalibration.Instance.ClearData();
				StopSoundtrack();
				AudioStopped();
			}
			ReleaseAudio();
			InitAudio();
		}

		public void InitElement(LevelBase level)
		{
		}

		public void UpdateTime(float time)
		{
		}

		public void LevelExited()
		{
		}

		/// <summary>
		/// The lists are rebuilt only when not loaded, with a -1 slot per audio path. Every slot is
		/// set to full volume each call, and currentSoundtrackString is left at the last path.
		/// </summary>
		public void InitAudio()
		{
			if (!_loaded)
			{
				LevelSpeed = 1f;
				audioPathsData = new List<string>();
				string[] audioIDs = LevelSettings.Current.AudioIDs;
				foreach (string audioID in audioIDs)
				{
					audioPathsData.Add(audioID);
				}
				audioMusicIDList = new List<int>();
				foreach (string audioPath in audioPathsData)
				{
					audioMusicIDList.Add(-1);
				}
			}
			foreach (string audioPath in audioPathsData)
			{
				currentSoundtrackString = audioPath;
			}
			foreach (int musicID in audioMusicIDList)
			{
				ANAMusic.setVolume(musicID, 1f);
			}
			_loaded = true;
		}

		/// <summary>
		/// Does nothing unless loaded. It mutes and releases every section and the turbo sound,
		/// then resets MusicID to -1 so later Volume changes stay local.
		/// </summary>
		public void ReleaseAudio()
		{
			if (_loaded)
			{
				AudioStopped();
				foreach (int musicID in audioMusicIDList)
				{
					ANAMusic.setVolume(musicID, 0f);
					ANAMusic.release(musicID);
				}
				ANAMusic.setVolume(turboSoundID, 0f);
				ANAMusic.release(turboSoundID);
				releaseMusicID = -1;
				waitingForRelease = false;
				MusicID = -1;
				_loaded = false;
			}
		}

		private void OnDestroy()
		{
			GameController.Instance.OnGameStateChangedEvent -= OnStateChangeSpecialActions;
			StopCheckAudioTime();
			StopCoroutine("RestoreAudioCoro");
			ReleaseAudio();
		}

		/// <summary>
		/// A GAMEPLAY state resumes only when paused, so repeated GAMEPLAY changes do nothing.
		/// </summary>
		private void OnStateChangeSpecialActions(GameState state, params object[] args)
		{
			if (state == GameState.PRE_GAME_OVER)
			{
				StopCheckAudioTime();
				StopSoundtrack();
			}
			if (state == GameState.PAUSE)
			{
				Pause();
			}
			if (state == GameState.GAMEPLAY && IsPaused)
			{
				Resume();
			}
		}

		/// <summary>
		/// With turbo on, only the turbo sound restarts and the section stays muted. Otherwise the
		/// section is reseeked to match gameplay before its volume returns.
		/// </summary>
		public void Resume()
		{
			IsPaused = false;
			TurboUI.instance.UnPauseUI();
			if (TurboController.Instance.IsTurboOn)
			{
				ANAMusic.play(turboSoundID);
				return;
			}
			ANAMusic.play(MusicID, null);
			if (MusicID >= 0)
			{
				SeekToPlayingSection();
				Volume = 1f;
			}
		}

		/// <summary>
		/// The section is muted rather than paused, so it keeps running under the pause; only the
		/// turbo sound is paused natively.
		/// </summary>
		public void Pause()
		{
			IsPaused = true;
			TurboUI.instance.PauseUI();
			if (TurboController.Instance.IsTurboOn)
			{
				ANAMusic.pause(turboSoundID);
				return;
			}
			if (MusicID >= 0)
			{
				Volume = 0f;
			}
		}

		public float CalibrationTime => -1f;

		/// <summary>
		/// Restarts the current section from 0 at zero volume, giving calibration a known starting
		/// point.
		/// </summary>
		public void Calibrate()
		{
			StopSoundtrack(withFade: false);
			if (MusicID >= 0)
			{
				Volume = 0f;
				ANAMusic.seekTo(MusicID, 0);
				ANAMusic.play(MusicID, null);
			}
		}

		public void PreCalibrate(UnityAction<LevelSoundtrack> preCalibrateCallback)
		{
			StartCoroutine("PrepareCalibration", preCalibrateCallback);
		}

		/// <summary>
		/// The callback runs one second of scaled time after the silent restart.
		/// </summary>
		private IEnumerator PrepareCalibration(UnityAction<LevelSoundtrack> preCalibrateCallback)
		{
			Calibrate();
			yield return new WaitForSeconds(1f);
			preCalibrateCallback?.Invoke(this);
		}

		public void PlaySoundtrack(int audioID, float time, float delay = 0f)
		{
			audioStopped = false;
			PlayAndroidAudio(time, audioID);
		}

		/// <summary>
		/// Setting audioStopped keeps SetProperVolume from raising the volume again; the native
		/// player is not paused here.
		/// </summary>
		public void StopSoundtrack(bool withFade = true)
		{
			audioStopped = true;
			IsPaused = false;
			androidAudioPlaying = false;
			if (volumeTween != null)
			{
				volumeTween.Kill();
			}
			AudioStopped();
		}

		public void PrepareStart(float time)
		{
			targetTime = time;
		}

		private void StartFadeComplete()
		{
			if (MusicID >= 0)
			{
				playInBackground = true;
				ANAMusic.setPlayInBackground(MusicID, true);
				ANAMusic.pause(MusicID);
			}
			targetTime = 0f;
		}

		private void AudioStopped()
		{
			Volume = 0f;
			androidCurrentTime = 0f;
			gameplayTime = 0f;
			targetLatency = 0f;
			currentLatency = 0f;
			updateSynchro = false;
			timeCheckCount = 0;
			audioSummedTime = 0f;
		}

		/// <summary>
		/// With Duration 120 and offset 0, time 30 gives 25. Negative times give 0, and times at or
		/// past the total give 100.
		/// </summary>
		public int GetPercentForTime(float time)
		{
			float totalDuration = Duration + PercentDurationOffset;
			if (time < 0f)
			{
				return 0;
			}
			if (time >= totalDuration)
			{
				return 100;
			}
			if (totalDuration != 0f)
			{
				return (int)(time / totalDuration * 100f);
			}
			return 0;
		}

		/// <summary>
		/// On leaving the app while background play is set, the volume is remembered in prevVolume
		/// and muted.
		/// </summary>
		private void OnApplicationPause(bool paused)
		{
			if (playInBackground && paused)
			{
				prevVolume = Volume;
				Volume = 0f;
			}
		}

		public bool IsPlayingMenuMusic => playMenuMusic;

		/// <summary>
		/// Turns the current section into a looping foreground track without seeking it.
		/// </summary>
		public void ResetMenuMusic()
		{
			playMenuMusic = true;
			if (volumeTween != null)
			{
				volumeTween.Kill();
			}
			if (MusicID >= 0)
			{
				ANAMusic.setPlayInBackground(MusicID, false);
				playInBackground = false;
				ANAMusic.setLooping(MusicID, true);
				ANAMusic.play(MusicID, null);
			}
			menuMusicSynchronized = false;
		}

		/// <summary>
		/// Waits MenuFadeOut seconds of real time, unaffected by timeScale, before releasing all
		/// audio.
		/// </summary>
		private IEnumerator WaitForRelease()
		{
			float startTime = Time.realtimeSinceStartup;
			do
			{
				yield return null;
			}
			while (Time.realtimeSinceStartup - startTime < MenuFadeOut);
			ReleaseAudio();
		}

		public float MenuMusicTime => menuMusicTime;

		/// <summary>
		/// While a section plays, updateSynchro is raised every MusicTimeFrequency frames. When not
		/// paused, currentLatency eases toward AudioCalibration.RealTimeLatency; at 60 fps each
		/// frame closes about 8% of the gap (5/60).
		/// </summary>
		private void Update()
		{
			if (doNotUpdate)
			{
				return;
			}
			if (androidAudioPlaying)
			{
				if (timeCheckCount % AudioCalibration.MusicTimeFrequency == 0)
				{
					updateSynchro = true;
					timeCheckCount = 0;
				}
				timeCheckCount++;
				if (!IsPaused)
				{
					if (!isLevelFinished)
					{
						targetLatency = AudioCalibration.RealTimeLatency;
					}
					currentLatency = Mathf.Lerp(currentLatency, targetLatency, 5f * Time.deltaTime);
				}
			}
		}

		private void AudioLoaded(int musicID)
		{
			if (musicID >= 0)
			{
				Volume = 1f;
				ANAMusic.play(musicID, null);
			}
			_loaded = true;
		}

		private void SetProperVolume()
		{
			if (MusicID >= 0 && !audioStopped)
			{
				Volume = 1f;
			}
		}

		/// <summary>
		/// An index past the list does nothing, which ends the section chain. androidAudioPlaying
		/// is cleared just before it is tested, so a valid index always restarts the section from
		/// 0, muted while turbo is on. The last section also forces turbo off and full volume.
		/// </summary>
		private void PlayAndroidAudio(float targetTime, int currentAudioID)
		{
			AudioCalibration.Instance.StopRealTimeCalibration();
			if (currentAudioID < audioMusicIDList.Count)
			{
				MusicID = audioMusicIDList[currentAudioID];
				androidAudioPlaying = false;
				AudioCalibration.Instance.StartRealTimeCalibration(this, 0f);
				if (currentAudioID == audioMusicIDList.Count - 1)
				{
					TurboController.Instance.ForceTurboStop();
					if (volumeTween != null)
					{
						volumeTween.Kill();
					}
					Volume = 1f;
				}
				if (!androidAudioPlaying)
				{
					androidAudioPlaying = true;
					androidCurrentTime = 0f;
					if (MusicID >= 0)
					{
						ANAMusic.setLooping(MusicID, false);
						ANAMusic.seekTo(MusicID, (int)(androidCurrentTime * 1000f));
						if (!TurboController.Instance.IsTurboOn)
						{
							Volume = 1f;
						}
						else
						{
							Volume = 0f;
						}
						ANAMusic.play(MusicID, null);
					}
					updateSynchro = false;
					timeCheckCount = 0;
					ScheduleNextAudio(currentAudioID);
				}
			}
		}

		/// <summary>
		/// Section 0 switches at gameplay time 1 s; a later section switches at its changeTimes
		/// entry.
		/// </summary>
		private void ScheduleNextAudio(int audioID)
		{
			if (audioID == 0)
			{
				audioSummedTime = 1f;
			}
			if (audioID > 0)
			{
				audioSummedTime = changeTimes[audioID];
			}
			checkAudioCoroutine = StartCoroutine(CheckAudioTime(audioSummedTime, audioID));
		}

		/// <summary>
		/// For section 0 the wait adds the latency lead (GamePlayTime minus GameplayTime), so the
		/// switch fires early by that amount. For example, a lead of 0.15 s makes it fire at
		/// GamePlayTime 0.85.
		/// </summary>
		private IEnumerator CheckAudioTime(float nextAudio, int audioID)
		{
			if (audioID == 0)
			{
				do
				{
					yield return null;
				}
				while (TimeController.instance.GamePlayTime + (TimeController.instance.GamePlayTime - GameplayTime) < nextAudio);
			}
			else
			{
				do
				{
					yield return null;
				}
				while (TimeController.instance.GamePlayTime < nextAudio);
			}
			if (audioID == 0)
			{
				// Freezes the latency and anchors the later switches 16, 32, 48 s and so on after
				// this moment, one for each section.
				fixedLatency = currentLatency;
				changeTimes = new float[audioMusicIDList.Count];
				for (int i = 0; i < changeTimes.Length; i++)
				{
					changeTimes[i] = TimeController.instance.GamePlayTime + 16f * i;
				}
			}
			// Moving on to the next index keeps the chain going until PlayAndroidAudio ignores an
			// index past the end.
			audioID++;
			PlaySoundtrack(audioID, nextAudio);
		}

		/// <summary>
		/// Turbo plays only when both IDs are above 0: it starts looping from the beginning at 0.75
		/// volume. tempID records the section that was playing.
		/// </summary>
		public void PlaySpecialAndroidAudio()
		{
			if (MusicID > 0 && turboSoundID > 0)
			{
				ANAMusic.setVolume(turboSoundID, 0.75f);
				ANAMusic.setLooping(turboSoundID, true);
				ANAMusic.seekTo(turboSoundID, 0);
				ANAMusic.play(turboSoundID, null);
				ChangeSpecialAndroidAudioVolume(0f, 3.5f);
			}
			tempID = MusicID;
		}

		/// <summary>
		/// Puts the section back in step with gameplay, stops and rewinds turbo, then ramps the
		/// section volume up over 2 s.
		/// </summary>
		public void RestoreAndroidAudio()
		{
			if (MusicID > 0 && turboSoundID > 0)
			{
				SeekToPlayingSection();
				ANAMusic.pause(turboSoundID);
				ANAMusic.seekTo(turboSoundID, 0);
				RestoreAudioAfterTurbo();
			}
		}

		/// <summary>
		/// Only kills any running volume tween.
		/// </summary>
		private void ChangeSpecialAndroidAudioVolume(float val, float time)
		{
			if (volumeTween != null)
			{
				volumeTween.Kill();
			}
		}

		private void RestoreAudioAfterTurbo()
		{
			if (volumeTween != null)
			{
				volumeTween.Kill();
			}
			StartCoroutine("RestoreAudioCoro", 2f);
		}

		/// <summary>
		/// Each frame moves Volume toward 1 by time/targetTime. The first frame moves it by 0, and
		/// after 1 s of a 2 s ramp it moves half the remaining gap.
		/// </summary>
		private IEnumerator RestoreAudioCoro(float targetTime)
		{
			float time = 0f;
			// The volume and the fade time only move forward while unpaused, so the 2 s ramp
			// holds still during a pause.
			while (time < targetTime)
			{
				if (!IsPaused)
				{
					Volume = Mathf.Lerp(Volume, 1f, time / targetTime);
					time += Time.deltaTime;
				}
				yield return null;
			}
		}

		/// <summary>
		/// Seeks the playing section to gameplay time plus the fixed latency, measured from the
		/// start of that section.
		/// </summary>
		private void SeekToPlayingSection()
		{
			float sectionStart;
			// Each later section starts 16 s after the one before it, from the first section's
			// switch, so the seek offset is taken from whichever section is playing.
			if (TimeController.instance.GamePlayTime < 17f)
			{
				sectionStart = 1f;
			}
			else
			{
				// For example, GamePlayTime 40 gives floor(39 / 16) = 2 and a section start of 33.
				sectionStart = 1f + 16f * Mathf.FloorToInt((TimeController.instance.GamePlayTime - 1f) / 16f);
			}
			// Continuing the example, a fixedLatency of 0.1 gives (40 + 0.1 - 33) × 1000 = 7100 ms
			// into the section.
			float seekPosition = (TimeController.instance.GamePlayTime + fixedLatency - sectionStart) * 1000f;
			ANAMusic.seekTo(MusicID, (int)seekPosition);
		}

		/// <summary>
		/// Stops the pending section switch that ScheduleNextAudio started, if any.
		/// </summary>
		private void StopCheckAudioTime()
		{
			if (checkAudioCoroutine != null)
			{
				StopCoroutine(checkAudioCoroutine);
			}
		}

		/// <summary>
		/// Cancels the pending switch and natively pauses the current section.
		/// </summary>
		private void StopAndroidAudio()
		{
			StopCheckAudioTime();
			if (MusicID >= 0)
			{
				ANAMusic.pause(MusicID);
			}
		}
	}
}
