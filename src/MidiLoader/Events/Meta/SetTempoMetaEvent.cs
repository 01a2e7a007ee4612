/*
 * Set tempo meta event: after the 0x51 type byte it reads a length, then a 24-bit big-endian tempo
 * in microseconds per quarter note.
 */
using MidiLoader.Parser;
using System.IO;

namespace MidiLoader.Events.Meta
{
    public class SetTempoMetaEvent : MetaEvent
    {
        /// <summary>
        /// Meta type byte 0x51 sets the tempo, in three data bytes.
        /// </summary>
        private static byte[] identifyingMask = new byte[]
        {
            0x51
        };

        public uint microsecondsPerQuarterNote;

        protected override byte[] identifyingBytesMask
        {
            get { return identifyingMask; }
        }

        protected override MetaEvent Construct(Stream stream)
        {
            // The whole length is consumed, but only its first three bytes form the tempo, so a
            // longer body is skipped and a shorter one throws.
            int length = (int)VariableLengthQuantity.FromStream(stream);

            return new SetTempoMetaEvent()
            {
                microsecondsPerQuarterNote = ParseUtils.ReadUInt(new MemoryStream(ParseUtils.SafelyReadBytes(stream, length)), 3)
            };
        }

        public override string ToString()
        {
            return base.ToString() + ", tempo: " + microsecondsPerQuarterNote;
        }
    }
}
