/*
 * Turns MIDI notes into tap times. It reads every note matching the chosen note, converts each
 * beat position to seconds using BPM and timeOffset, and stores the times on the scene's
 * LevelBase. It also gives consecutive path parts start and end times: each part ends at its tap
 * and starts at the previous tap.
 */
using System.Collections.Generic;
using Levels.Path;
using UnityEngine;

namespace Levels
{
	public class LevelEditor : MonoBehaviour
	{
		public TextAsset MidiFile;
		public float BPM;
		public float timeOffset;
		public Midi.MIDINoteIndex note;

		//PRIVATE

		private double[] ReadMidi()
		{
			List<double> tmpList = new List<double>();
			Midi.MF2TReader mf2tReader = new Midi.MF2TReader();

            if (MidiFile != null)
			{
				IEnumerable<Midi.MidiTrack> midiTracks = mf2tReader.Read(MidiFile);

				foreach (Midi.MidiTrack track in midiTracks)
				{
					foreach (Midi.MidiNote midiNote in track.MidiNotes)
					{
						if (midiNote.note == note)
							tmpList.Add(midiNote.beatPosition);
					}
				}
			}
			return tmpList.ToArray();
		}

        public void GenerateLevel()
		{
			// Seconds per beat: at 120 BPM this is 1 / 2 = 0.5 s.
			float beatDuration = 1f / (BPM / 60f);
			double[] times = ReadMidi();
			LevelBase level = FindObjectOfType<LevelBase>();
			TapTime[] tapTimes = new TapTime[times.Length];
			int pathIndex = 0;
			int tapIndex = 0;
			TapTime? tmpTapTime = null;
			PathPart[] pathParts = level.GetComponentsInChildren<PathPart>();
			foreach (double time in times)
			{
				// Example: beat 4 at 120 BPM with an offset of 0.2 gives 0.2 + 4 * 0.5 = 2.2 s.
				var timeF = timeOffset + (float)time * beatDuration;
				// Taps beyond the number of path parts still get a tap time but no part.
				if (pathIndex < pathParts.Length)
				{
					// The first part starts at 0; each later part starts at the previous tap's
					// time.
					if (tmpTapTime.HasValue)
						pathParts[pathIndex].SetStartTime(tmpTapTime.Value.time);
					else
						pathParts[pathIndex].SetStartTime(0);

					pathParts[pathIndex].TapIndex = tapIndex;
					pathParts[pathIndex].SetEndTime(timeF);
				    tapIndex++;
				}

				tmpTapTime = new TapTime { time = timeF, };
				tapTimes[pathIndex] = tmpTapTime.Value;
				pathIndex++;
			}

			level.SetTapTimes(tapTimes);
		}
	}
}
