/*
 * MIDI file header formats; the members take implicit values 0, 1 and 2.
 */
using MidiLoader.Events;
using MidiLoader.Exceptions;

namespace MidiLoader.Parser
{
    public enum HeaderFormat
    {
        SINGLE_TRACK,
        MULTIPLE_TRACKS,
        MULTIPLE_SONGS
    }
}
