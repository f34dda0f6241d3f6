/*
 * Wraps one AudioSource with timed volume fades, a repeat range within the clip, and a
 * fade-completed event, all advanced each frame in Update. Every Play, PlayLooped and Stop variant
 * first clears the fade-completed handlers. The fading overloads start playback first and call
 * Fade afterwards, because setting Volume cancels any fade in progress.
 */
using UnityEngine;

namespace Utils.Audio
{
    public class AudioSourceController : MonoBehaviour
    {
        [SerializeField]
        private AudioSource audioSource;
        public delegate void FadeCompleted();
        private event FadeCompleted onFadeCompleted;
        /// <summary>
        /// Setting the volume directly cancels a running fade, so the newest explicit volume wins.
        /// </summary>
        public float Volume {
            get { return audioSource.volume; }
            set {
                audioSource.volume = value;
                isFading = false;
            }
        }
        public float Time {
            get { return audioSource.time; }
            set { audioSource.time = value; }    
        }

        public void Play(float volume = 1)
        {
            ReleaseListeners();
            isLooping = false;
            audioSource.Play();
            Volume = volume;
        }

        public void Play(float fadeDuration, float endVolume, FadeCompleted onFadeCompletedCallBack = null)
        {
            ReleaseListeners();
            // Play(1) sets Volume to 1, so this fade always starts from full volume. For example,
            // Play(2, 0) fades from 1 to 0 over two seconds.
            Play(1);
            Fade(fadeDuration, endVolume, onFadeCompletedCallBack);
        }

        public void PlayDelayed(float time, float volume)
        {
            ReleaseListeners();
            audioSource.PlayDelayed(time);
            Volume = volume;
        }

        bool isLooping;
        float loopStartTime;
        float loopEndTime;
        int loops;
        int loopsCounter;

        /// <summary>
        /// loops counts the jumps back to startTime. A value of -1 repeats without end, and 0 plays
        /// the range once and then runs on past endTime.
        /// </summary>
        public void PlayLooped(float startTime, float endTime, int loops = -1)
        {
            ReleaseListeners();
            this.loops = loops;
            loopsCounter = 0;
            loopStartTime = startTime;
            loopEndTime = endTime;
            Time = startTime;
            Play(1);
            // Set after Play(1), because Play clears isLooping.
            isLooping = true;
        }

        public void PlayLooped(float startTime, float endTime,float fadeDuration, float endVolume, FadeCompleted onFadeCompletedCallBack = null)
        {
            ReleaseListeners();
            PlayLooped(startTime, endTime, -1);
            Fade(fadeDuration, endVolume , onFadeCompletedCallBack);
        }

        public void PlayLooped(float startTime, float endTime, int loops, float fadeDuration, float endVolume, FadeCompleted onFadeCompletedCallBack = null)
        {

            ReleaseListeners();
            PlayLooped(startTime, endTime, loops);
            Fade(fadeDuration, endVolume, onFadeCompletedCallBack);
        }

        public void Stop()
        {
            ReleaseListeners();
            audioSource.Stop();
        }

        public void Stop(float fadeDuration, float endVolume, FadeCompleted onFadeCompletedCallBack = null)
        {
            ReleaseListeners();
            Fade(fadeDuration, endVolume, onFadeCompletedCallBack);
            // Stop is added after the callback, so the source stops once the fade and any
            // callback are done.
            onFadeCompleted += Stop;
        }
     
        public void Pause()
        {
            audioSource.Pause();
        }

        public void UnPause()
        {
            audioSource.UnPause();
        }

        bool isFading;
        float fadeTimeCounter;
        float fadeDuration;
        float fadeEndVolume;
        float fadeStartVolume;
        /// <summary>
        /// The fade starts from whatever volume the source has now. Handlers passed here are added,
        /// not replaced, and they stay subscribed after firing until ReleaseListeners runs.
        /// </summary>
        public void Fade(float fadeDuration, float endVolume, FadeCompleted onFadeCompletedCallBack = null)
        {
            isFading = true;
            fadeTimeCounter = 0;
            fadeStartVolume = audioSource.volume;
            this.fadeDuration = fadeDuration;
            fadeEndVolume = endVolume;
            if (onFadeCompletedCallBack != null) {
                onFadeCompleted += onFadeCompletedCallBack;
            }
        }

        private void OnDestroy()
        {
            ReleaseListeners();
        }

        private void ReleaseListeners()
        {
            onFadeCompleted = null;
        }

        private void Update()
        {
            FadeUpdate();
            LoopUpdate();
        }

        private void LoopUpdate()
        {
            if (isLooping) {
                // With loops = 2 the range is jumped back twice, so it plays three times before
                // the clip continues past endTime. The check runs once per frame, so playback can
                // pass endTime by up to a frame before the jump.
                if (loops == -1 || loopsCounter < loops) {

                    if (Time > loopEndTime) {
                        Time = loopStartTime;
                        loopsCounter++;
                    }
                }
            }
        }

        private void FadeUpdate()
        {
            if (isFading) {
                // Unscaled time keeps fades running while Time.timeScale is 0.
                fadeTimeCounter += UnityEngine.Time.unscaledDeltaTime;
                audioSource.volume = Mathf.Lerp(fadeStartVolume, fadeEndVolume, fadeTimeCounter / fadeDuration);
                // Completion requires the counter to exceed the duration. The volume is then
                // snapped to the exact end value before handlers run. A zero duration completes on
                // the first frame that has a positive delta.
                if (fadeTimeCounter > fadeDuration) {
                    isFading = false;
                    audioSource.volume = fadeEndVolume;
                    if (onFadeCompleted != null) {
                        onFadeCompleted();
                    }
                }
            }
        }
    }
}
