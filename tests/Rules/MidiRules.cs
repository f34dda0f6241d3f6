/*
 * Reads a three-track MIDI text file with MF2TReader and checks how note events become notes, each
 * with a channel, a pitch and a beat range.
 */
using Midi;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class MidiRules
    {
        /// <summary>
        /// A division of 96 ticks per beat turns 48 ticks into 0.5 beats. Channel 1 pitch 60 opens
        /// at 0 and at 48: the Off at 96 closes the first (0-1), and the On with v=0 at 144 closes
        /// the second (0.5-1.5). Pitch 64, opened at 192, has no Off and ends at the track end, 240
        /// ticks = 2.5 beats. The Par line yields no note.
        /// </summary>
        const string Text = @"MFile 1 3 96
MTrk
0 TimeSig 4/4 24 8
0 Tempo 500000
0 Meta TrkEnd
TrkEnd
MTrk
0 On ch=1 n=60 v=100
0 On ch=2 n=60 v=100
48 On ch=1 n=60 v=90
48 Off ch=2 n=60 v=0
96 Off ch=1 n=60 v=0
144 On ch=1 n=60 v=0
192 Par ch=1 c=7 v=100
192 On ch=1 n=64 v=80
240 Meta TrkEnd
TrkEnd
MTrk
96 On ch=10 n=36 v=100
192 Off ch=10 n=36 v=64
TrkEnd
";

        [Fact]
        public void NotesPairPerChannelAndPitchInBeats()
        {
            MidiTrack[] tracks = new MF2TReader().Read(new TextAsset(Text));
            Assert.Equal(3, tracks.Length);
            Assert.Empty(tracks[0].MidiNotes);
            Assert.Equal(new[] { "1 60 0-1", "2 60 0-0.5", "1 60 0.5-1.5", "1 64 2-2.5" }, Describe(tracks[1]));
            Assert.Equal(new[] { "10 36 1-2" }, Describe(tracks[2]));
        }

        static string[] Describe(MidiTrack track)
        {
            // Formats each note invariantly as channel, pitch and start-end in beats, so decimals
            // always use a dot.
            return track.MidiNotes.ConvertAll(n => System.FormattableString.Invariant($"{n.channel} {(int)n.note} {n.beatPosition}-{n.beatEndPosition}")).ToArray();
        }
    }
}
