/*
 * Decodes MIDI channel voice messages. Parse matches the status byte's high nibble against one
 * prototype instance of each subclass, reads that subclass's count of data bytes, and has the
 * prototype build a new event. Each subclass reads the channel from the low nibble itself.
 */
using MidiLoader.Exceptions;
using MidiLoader.Parser;
using System.IO;

namespace MidiLoader.Events.ChannelVoice
{
    public abstract class ChannelVoiceMidiEvent : MidiEvent
    {
        /// <summary>
        /// Prototypes only supply a mask and a count; Parse returns the new object from Construct,
        /// never a prototype.
        /// </summary>
        private static ChannelVoiceMidiEvent[] prototypes = new ChannelVoiceMidiEvent[]
        {
            new NoteOffMidiEvent(),
            new NoteOnMidiEvent(),
            new PolyphonicKeyPressureMidiEvent(),
            new ControlChangeMidiEvent(),
            new ProgramChangeMidiEvent(),
            new ChannelPressureMidiEvent(),
            new PitchBendMidiEvent()
        };

        protected abstract byte firstFourBitsMask { get; }

        protected abstract ushort dataBytesCount { get; }

        protected abstract ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes);

        /// <summary>
        /// The class whose mask matches the status byte's high nibble reads its data bytes and
        /// constructs the event.
        /// </summary>
        public static ChannelVoiceMidiEvent Parse(byte statusByte, Stream stream)
        {
            foreach (ChannelVoiceMidiEvent prototype in prototypes)
            {
                // E.g. 0x93 & 0xF0 = 0x90, which is note on, on channel 3.
                if ((statusByte & 0xF0) == prototype.firstFourBitsMask)
                    return prototype.Construct(statusByte, ParseUtils.SafelyReadBytes(stream, prototype.dataBytesCount));
            }

            throw new MidiParseException("Unknown status byte " + statusByte);
        }
    }
}
