using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    public class ANAMusicBackgroundPause : MonoBehaviour
    {
        // Pause Music Players When App Goes In Background
        void OnApplicationPause(bool isPaused)
        {
            ANAMusic.OnApplicationPause(isPaused);
        }
    }
}
