using Utils;
using Utils.Audio;

namespace Audio
{
    /// <summary>
    /// The level's audio source, driven by LevelDirector and kept in step with gameplay time.
    /// </summary>
    public class AudioSources : AudioSourceController
    {
        /// <summary>
        /// Seeks to the current gameplay time and plays from there at the current volume.
        /// </summary>
        public void InitAudioTime()
        {
            Time = TimeController.instance.GamePlayTime;
            Play(Volume);
        }
    }
}
