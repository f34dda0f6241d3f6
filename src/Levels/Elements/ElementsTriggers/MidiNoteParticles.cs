/*
 * Emits particle bursts in response to MIDI notes. InitElement subscribes MidiReceived to one
 * channel of the shared effects MIDI reader. Each note received is handed to every ParticleConfig,
 * which emits only if the note starts inside its time window and appears in its note list.
 * ResetElement clears every particle system, and the other lifecycle calls do nothing.
 */
using Levels.Utils;
using Midi;
using System.Collections.Generic;
using UnityEngine;

namespace Levels.Elements.ElementsTriggers
{
    public class MidiNoteParticles : MonoBehaviour, IElement
    {
        public int Channel;

        [System.Serializable]
        public struct ParticleConfig
        {
            public ParticleSystem particles;
            public int emmision;
            public int maxEmmision;
            public List<MIDINoteIndex> notes;

            public float startTime;

            public float endTime;

            public void NoteReceived(LevelEffectsMidiReader.EffectNote effectNote)
            {
                // Both window bounds are exclusive: a note starting exactly at startTime or at
                // endTime emits nothing.
                if (effectNote.startTime > startTime && effectNote.startTime < endTime)
                {
                    if (notes.Contains(effectNote.note))
                    {
                        // With emmision 3 and maxEmmision 6, the integer Random.Range excludes the
                        // maximum, so it returns 3, 4 or 5. If maxEmmision is not above emmision,
                        // exactly emmision particles are emitted.
                        if (emmision >= maxEmmision)
                        {
                            particles.Emit(emmision);
                        }
                        else
                        {
                            particles.Emit(Random.Range(emmision, maxEmmision));
                        }
                    }
                }
            }
        }

        [SerializeField] ParticleConfig[] particles;

        private void MidiReceived(LevelEffectsMidiReader.EffectNote effectNote)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].NoteReceived(effectNote);
            }
        }

        public void StartElement(float time)
        {
        }

        public void StopElement()
        {
        }

        public void ResetElement()
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].particles.Clear();
            }
        }

        public void InitElement(LevelBase level)
        {
            LevelEffectsMidiReader.instance.RegisterEvent(Channel, MidiReceived);
        }

        public void UpdateTime(float time)
        {
           
        }

        public void LevelExited()
        {
           
        }

        public void LevelPaused()
        {
           
        }

        public void LevelResumed()
        {
           
        }
    }
}
