/*
 * Wraps Android MediaPlayer objects, reached through AndroidJavaObject, in a static table keyed by
 * an integer id, and forwards control calls to the matching Java player. AndroidMediaPlayer pairs
 * each Java object with flags used for background handling. OnCompletionListener carries the Java
 * completion callback back to a C# action. OnApplicationPause, driven from a MonoBehaviour, pauses
 * the players that may not play in the background and restarts them on return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    /// <summary>
    /// PlayInBackground exempts the player from the pause/resume pass. IsAllPaused and WasPlaying
    /// are written only by that pass, to remember which players to restart.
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

    /// <summary>
    /// Implements the Java interface through AndroidJavaProxy. Android calls onCompletion by its
    /// Java method name, so that name must match the interface exactly, lower case included.
    /// </summary>
    public class OnCompletionListener : AndroidJavaProxy
    {
        public Action<int> Callback;

        // Constructor
        public OnCompletionListener(Action<int> callback) : base("android.media.MediaPlayer$OnCompletionListener")
        {
            Callback = callback;
        }

        void onCompletion(AndroidJavaObject mediaPlayer)
        {
            // The action receives the value of getAudioSessionId read from the finished Java
            // player, rather than the id that play was called with.
            Callback(mediaPlayer.Call<int>("getAudioSessionId"));
        }
    }

    /// <summary>
    /// Native music players by id. Calls with an id that has no player are ignored.
    /// </summary>
    public static class ANAMusic
    {
        private static readonly Dictionary<int, AndroidMediaPlayer> players = new Dictionary<int, AndroidMediaPlayer>();

        private static void CallPlayer(int musicID, string methodName, params object[] args)
        {
            AndroidMediaPlayer player;
            if (players.TryGetValue(musicID, out player))
                player.AndroidJavaObject.Call(methodName, args);
        }

        public static void setVolume(int musicID, float volume)
        {
            // MediaPlayer.setVolume takes separate left and right levels, so the same value is
            // sent to both channels.
            CallPlayer(musicID, "setVolume", volume, volume);
        }

        /// <summary>
        /// position is in milliseconds.
        /// </summary>
        public static void seekTo(int musicID, int position)
        {
            CallPlayer(musicID, "seekTo", position);
        }

        /// <summary>
        /// onComplete, when given, is called when the player reaches the end of its clip.
        /// </summary>
        public static void play(int musicID, Action<int> onComplete = null)
        {
            AndroidMediaPlayer player;
            if (players.TryGetValue(musicID, out player))
            {
                // Without onComplete no listener is set, so a listener attached by an earlier play
                // call stays on the Java player.
                if (onComplete != null)
                    player.AndroidJavaObject.Call("setOnCompletionListener", new OnCompletionListener(onComplete));
                player.AndroidJavaObject.Call("start");
            }
        }

        public static void pause(int musicID)
        {
            CallPlayer(musicID, "pause");
        }

        public static void release(int musicID)
        {
            AndroidMediaPlayer player;
            if (players.TryGetValue(musicID, out player))
            {
                player.AndroidJavaObject.Call("release");
                // The entry is removed after release, so later calls with this id fall into the
                // ignored, no-player case.
                players.Remove(musicID);
            }
        }

        public static void setLooping(int musicID, bool looping)
        {
            CallPlayer(musicID, "setLooping", looping);
        }

        public static void setPlayInBackground(int musicID, bool playInBackground)
        {
            AndroidMediaPlayer player;
            if (players.TryGetValue(musicID, out player))
                player.PlayInBackground = playInBackground;
        }

        /// <summary>
        /// Going to the background pauses the players that may not play there, remembering which
        /// were playing; coming back restarts those.
        /// </summary>
        public static void OnApplicationPause(bool isPaused)
        {
            foreach (AndroidMediaPlayer player in players.Values)
            {
                // Players allowed to play in the background are skipped both when the app leaves
                // and when it returns.
                if (player.PlayInBackground)
                    continue;
                if (isPaused)
                {
                    // Records the state before pausing, so a player the game had already paused is
                    // not restarted on return.
                    player.WasPlaying = player.AndroidJavaObject.Call<bool>("isPlaying");
                    if (player.WasPlaying)
                        player.AndroidJavaObject.Call("pause");
                    player.IsAllPaused = true;
                }
                else if (player.IsAllPaused)
                {
                    // Restarts only the players that were playing when the app went to the
                    // background. IsAllPaused keeps a resume with no matching pause from starting
                    // anything.
                    if (player.WasPlaying)
                        player.AndroidJavaObject.Call("start");
                    player.IsAllPaused = false;
                }
            }
        }
    }
}
