/*
 * Reads a MIDI file into per-channel lists of timed effect notes. While TimeController plays, it
 * calls each channel's registered handlers once gameplay time passes a note's start. Init runs
 * once, from Awake or the first instance access, and sets every channel's cursor to 0. Update
 * advances the cursors and Restart rewinds them.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Levels.Utils
{
	public class LevelEffectsMidiReader : MonoBehaviour
	{
		[System.Serializable]
		public struct EffectNote
		{
			public float startTime;

			public float duration;

			public Midi.MIDINoteIndex note;
		}

		public delegate void EffectNoteEvent(EffectNote effectNote);

		private static LevelEffectsMidiReader _instance;

		private Dictionary<int, List<EffectNote>> effectNotes;

		private Dictionary<int, int> effectNotesIndexes;

		private Dictionary<int, EffectNoteEvent> ChannelsEffectNoteEvent;

		public TextAsset MidiFile;

		public float BPM;

		public float timeOffset;

		private List<int> channels;

		private bool inited;

		public static LevelEffectsMidiReader instance
		{
			get
			{
				if (_instance == null)
				{
					// Finds the scene object on first access and initializes it; the inited flag
					// stops a later Awake from reading the file again.
					_instance = UnityEngine.Object.FindObjectOfType<LevelEffectsMidiReader>();
					_instance.Init();
				}
				return _instance;
			}
		}

		private event EffectNoteEvent OnEffectNoteEvent;

		/// <summary>
		/// A channel's first entry starts from OnEffectNoteEvent, and each call adds one more
		/// handler, so registering the same handler twice calls it twice.
		/// </summary>
		public void RegisterEvent(int channel, EffectNoteEvent effectNoteEvent)
		{
			if (ChannelsEffectNoteEvent == null)
			{
				ChannelsEffectNoteEvent = new Dictionary<int, EffectNoteEvent>();
			}
			if (!ChannelsEffectNoteEvent.ContainsKey(channel))
			{
				ChannelsEffectNoteEvent.Add(channel, this.OnEffectNoteEvent);
			}
			ChannelsEffectNoteEvent[channel] += effectNoteEvent;
		}

		/// <summary>
		/// Seconds per beat are 60 / BPM, e.g. BPM 120 gives 0.5 s.
		/// </summary>
		public void ReadEffectsMidi()
		{
			ReadMidi(1f / (BPM / 60f));
		}

		/// <summary>
		/// Every note that has started since the last frame fires, so a long frame can fire
		/// several. Channels with no handlers still advance their cursor.
		/// </summary>
		public void Update()
		{
			if (!TimeController.instance.IsPlaying || ChannelsEffectNoteEvent == null)
			{
				return;
			}
			for (int i = 0; i < channels.Count; i++)
			{
				int channel = channels[i];
				int noteIndex = effectNotesIndexes[channel];
				if (noteIndex < effectNotes[channel].Count)
				{
					EffectNote effectNote = effectNotes[channel][noteIndex];
					while (TimeController.instance.GamePlayTime > effectNote.startTime)
					{
						if (ChannelsEffectNoteEvent.ContainsKey(channel))
						{
							ChannelsEffectNoteEvent[channel](effectNote);
						}
						noteIndex++;
						if (noteIndex >= effectNotes[channel].Count)
						{
							break;
						}
						effectNote = effectNotes[channel][noteIndex];
					}
					effectNotesIndexes[channel] = noteIndex;
				}
			}
		}

		private void OnDestroy()
		{
			_instance = null;
			ChannelsEffectNoteEvent = null;
		}

		private void Awake()
		{
			Init();
		}

		private void Init()
		{
			if (!inited)
			{
				_instance = this;
				ReadEffectsMidi();
				effectNotesIndexes = new Dictionary<int, int>();
				channels = new List<int>();
				foreach (KeyValuePair<int, List<EffectNote>> effectNote in effectNotes)
				{
					effectNotesIndexes.Add(effectNote.Key, 0);
					if (!channels.Contains(effectNote.Key))
					{
						channels.Add(effectNote.Key);
					}
				}
				inited = true;
			}
		}

		/// <summary>
		/// Rewinds every cursor so the notes fire again from the first one.
		/// </summary>
		public void Restart()
		{
			for (int i = 0; i < channels.Count; i++)
			{
				effectNotesIndexes[channels[i]] = 0;
			}
		}

		/// <summary>
		/// With no file the dictionary stays empty and Update has nothing to do. At BPM 120, a note
		/// on beats 4 to 5 starts at 2 s plus timeOffset and lasts 0.5 s.
		/// </summary>
		private void ReadMidi(float beatLength)
		{
			effectNotes = new Dictionary<int, List<EffectNote>>();
			Midi.MF2TReader reader = new Midi.MF2TReader();
			if (MidiFile != null)
			{
				Midi.MidiTrack[] tracks = reader.Read(MidiFile);
				foreach (Midi.MidiTrack midiTrack in tracks)
				{
					foreach (Midi.MidiNote midiNote in midiTrack.MidiNotes)
					{
						if (!effectNotes.ContainsKey(midiNote.channel))
						{
							effectNotes.Add(midiNote.channel, new List<EffectNote>());
						}
						float noteStart = (float)midiNote.beatPosition * beatLength;
						float noteDuration = (float)midiNote.beatEndPosition * beatLength - noteStart;
						effectNotes[midiNote.channel].Add(new EffectNote
						{
							startTime = noteStart + timeOffset,
							duration = noteDuration,
							note = midiNote.note
						});
					}
				}
			}
		}
	}
}
