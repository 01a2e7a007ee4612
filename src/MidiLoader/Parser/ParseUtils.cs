using MidiLoader.Exceptions;
using System.IO;

namespace MidiLoader.Parser
{
    public static class ParseUtils
    {
        /// <summary>
        /// Reads exactly count bytes, or throws when the stream ends first.
        /// </summary>
        public static byte[] SafelyReadBytes(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            if (stream.Read(bytes, 0, count) != count)
                throw new MidiParseException("The file ends too soon: " + count + " more bytes expected.");

            return bytes;
        }

        /// <summary>
        /// Big-endian, as every number in a MIDI file.
        /// </summary>
        public static uint ReadUInt(Stream stream, int bytesCount)
        {
            uint value = 0;
            foreach (byte b in SafelyReadBytes(stream, bytesCount))
                value = (value << 8) | b;

            return value;
        }
    }
}
