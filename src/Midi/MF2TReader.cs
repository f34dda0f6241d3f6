using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Midi
{
	/// <summary>
	/// Reads the text that mf2t writes for a MIDI file: an "MFile format tracks division" header,
	/// then one "MTrk" ... "TrkEnd" block per track, each line starting with its absolute tick.
	/// Only note lines are read, e.g. "480 On ch=1 n=60 v=100" and "960 Off ch=1 n=60 v=0".
	/// </summary>
	public class MF2TReader
	{
		public MidiTrack[] Read(TextAsset textAsset)
		{
			List<MidiTrack> tracks = new List<MidiTrack>();
			// Notes still waiting for their Off, keyed by channel and pitch, oldest first.
			Dictionary<int, Queue<MidiNote>> openNotes = new Dictionary<int, Queue<MidiNote>>();
			MidiTrack track = null;
			double division = 1;
			double beat = 0;
			foreach (string line in textAsset.text.Split('\n'))
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
				{
					continue;
				}
				if (parts[0] == "MFile")
				{
					division = double.Parse(parts[3], CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "MTrk")
				{
					track = new MidiTrack();
					openNotes.Clear();
					beat = 0;
				}
				else if (parts[0] == "TrkEnd")
				{
					// Notes left open end with the track's last event.
					foreach (Queue<MidiNote> notes in openNotes.Values)
					{
						foreach (MidiNote openNote in notes)
						{
							openNote.beatEndPosition = beat;
						}
					}
					tracks.Add(track);
					track = null;
				}
				else if (track != null && parts.Length > 1 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double ticks))
				{
					beat = ticks / division;
					if ((parts[1] == "On" || parts[1] == "Off") && parts.Length >= 5)
					{
						int channel = ReadValue(parts[2]);
						int note = ReadValue(parts[3]);
						int key = channel * 128 + note;
						// An On with velocity 0 is an Off.
						if (parts[1] == "On" && ReadValue(parts[4]) > 0)
						{
							MidiNote midiNote = new MidiNote { note = (MIDINoteIndex)note, channel = channel, beatPosition = beat };
							if (!openNotes.ContainsKey(key))
							{
								openNotes.Add(key, new Queue<MidiNote>());
							}
							openNotes[key].Enqueue(midiNote);
							track.MidiNotes.Add(midiNote);
						}
						else if (openNotes.ContainsKey(key) && openNotes[key].Count > 0)
						{
							openNotes[key].Dequeue().beatEndPosition = beat;
						}
					}
				}
			}
			return tracks.ToArray();
		}

		/// <summary>
		/// The number after '=' in a "name=value" field, e.g. 60 for "n=60".
		/// </summary>
		private static int ReadValue(string field)
		{
			return int.Parse(field.Substring(field.IndexOf('=') + 1), CultureInfo.InvariantCulture);
		}
	}
}
