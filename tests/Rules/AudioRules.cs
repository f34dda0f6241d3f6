/*
 * Checks the AudioSources wrapper around one AudioSource: a fade must report its end exactly once,
 * and a later Play must cancel a pending fade together with its callback.
 */
using Audio;
using Example;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class AudioRules
    {
        readonly AudioSource source;
        readonly AudioSources audio;
        int calls;

        public AudioRules()
        {
            TestSupport.CleanWorld();
            GameObject go = TestSupport.Inactive("audio");
            source = go.AddComponent<AudioSource>();
            audio = go.AddComponent<AudioSources>().Set("audioSource", source);
            go.SetActive(true);
        }

        [Fact]
        public void FadeCallsBackOnceAtTheEnd()
        {
            audio.Play(1f);
            audio.Fade(1f, 0f, () => calls++);
            Commands.Wait(0.5f);
            Assert.Equal(0, calls);
            // Fading from full volume to zero over one second leaves about half volume at 0.5
            // seconds.
            Assert.InRange(source.volume, 0.4f, 0.6f);
            Commands.Wait(1f);
            Assert.Equal(1, calls);
            Assert.Equal(0f, source.volume);
            // A further second checks that the callback does not fire again.
            Commands.Wait(1f);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void PlayDropsTheCallbackOfAnEarlierFade()
        {
            audio.Fade(0.5f, 0f, () => calls++);
            audio.Play(0.8f);
            // Neither the fade's target volume nor its callback may take effect after Play.
            Commands.Wait(1f);
            Assert.Equal(0, calls);
            Assert.Equal(0.8f, source.volume);
        }
    }
}
