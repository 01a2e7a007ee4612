using System.IO;

namespace MidiLoader.Parser
{
    public static class VariableLengthQuantity
    {
        /// <summary>
        /// Seven bits a byte, most significant first; a set high bit means another byte follows.
        /// For example, 0x81 0x00 gives 128.
        /// </summary>
        public static ulong FromStream(Stream stream)
        {
            ulong value = 0;
            byte current;
            do
            {
                current = ParseUtils.SafelyReadBytes(stream, 1)[0];
                value = (value << 7) | (byte)(current & 0x7F);
            } while ((current & 0x80) != 0);

            return value;
        }
    }
}
