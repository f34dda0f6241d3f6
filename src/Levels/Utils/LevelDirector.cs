/*
 * Drives a PlayableDirector timeline and its child AudioSources as one level element, pausing,
 * resuming and stopping both together. Starting it also begins the LevelSoundtrack section chain
 * at section 0.
 */
using Audio;
using Levels.Elements;
using UnityEngine;
using UnityEngine.Playables;

namespace Levels.Utils
{
	[RequireComponent(typeof(PlayableDirector))]
	public class LevelDirector : MonoBehaviour, IElement
	{
		private PlayableDirector _director;

		private AudioSources _audioSources;

		public LevelSoundtrack _levelSoundtrack;

		private PlayableDirector director
		{
			get
			{
				if (_director == null)
				{
					_director = GetComponent<PlayableDirector>();
				}
				return _director;
			}
		}

		private AudioSources audioSources
		{
			get
			{
				if (_audioSources == null)
				{
					_audioSources = GetComponentInChildren<AudioSources>();
				}
				return _audioSources;
			}
		}

		/// <summary>
		/// Timeline position in seconds.
		/// </summary>
		public double Time => director.time;

		public void FadeOut(float duration, float endVolume, AudioSources.FadeCompleted OnCompleted)
		{
			audioSources.Fade(duration, endVolume, OnCompleted);
		}

		public void LevelPaused()
		{
			director.Pause();
			audioSources.Pause();
		}

		public void LevelResumed()
		{
			director.Resume();
			audioSources.UnPause();
		}

		/// <summary>
		/// The timeline is seeked to the given time, but the soundtrack always starts at section 0
		/// with time 0.
		/// </summary>
		public void StartElement(float time)
		{
			director.time = time;
			director.Play();
			audioSources.Volume = 1f;
			audioSources.InitAudioTime();
			_levelSoundtrack.PlaySoundtrack(0, 0f);
		}

		public void StopElement()
		{
			director.Stop();
			audioSources.Stop();
		}

		public void ResetElement()
		{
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
	}
}
