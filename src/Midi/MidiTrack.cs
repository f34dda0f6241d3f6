using System.Collections.Generic;

namespace Midi
{
	/// <summary>
	/// The notes of one MTrk block, in the order they start.
	/// </summary>
	public class MidiTrack
	{
		public List<MidiNote> MidiNotes = new List<MidiNote>();
	}
}
