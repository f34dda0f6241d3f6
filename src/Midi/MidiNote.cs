namespace Midi
{
	/// <summary>
	/// One note of a track. Positions are in beats: ticks divided by the file's division, so with a
	/// division of 480, a note at tick 960 starts on beat 2.
	/// </summary>
	public class MidiNote
	{
		public MIDINoteIndex note;

		public int channel;

		public double beatPosition;

		public double beatEndPosition;
	}
}
