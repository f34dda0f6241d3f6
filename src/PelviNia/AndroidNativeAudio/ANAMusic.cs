using System;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    /// <summary>
    /// Wraps a native player with its id and the state kept for pausing in the background.
    /// </summary>
    public class AndroidMediaPlayer
    {
        public AndroidJavaObject AndroidJavaObject;
        public int ID;
        public bool PlayInBackground;
        public bool IsAllPaused;
        public bool WasPlaying;

        public AndroidMediaPlayer(AndroidJavaObject androidJavaObject, int id, bool playInBackground)
        {
            AndroidJavaObject = androidJavaObject;
            ID = id;
            PlayInBackground = playInBackground;
            IsAllPaused = false;
            WasPlaying = false;
        }
    }

    public class OnCompletionListener : AndroidJavaProxy
    {
        public Action<int> Callback;

        // Constructor
        public OnCompletionListener(Action<int> callback) : base("android.media.MediaPlayer$OnCompletionListener")
        {
            Callback = callback;
        }

        /// <summary>
        /// Invoked from Java by name; passes the player's audio session id as the identifier.
        /// </summary>
        void onCompletion(AndroidJavaObject mediaPlayer)
        {
            Callback(mediaPlayer.Call<int>("getAudioSessionId"));
        }
    }
}
