using MidiLoader.Parser;
using System.IO;

namespace MidiLoader.Events.Meta
{
    public abstract class MetaEvent : MidiEvent
    {
        private static MetaEvent[] prototypes = new MetaEvent[]
        {
            new TextMetaEvent(),
            new TrackOrSequenceNameMetaEvent(),
            new SetTempoMetaEvent()
        };

        protected abstract byte[] identifyingBytesMask { get; }

        protected abstract MetaEvent Construct(Stream stream);

        /// <summary>
        /// Reads the event after its 0xFF byte. The class whose mask matches the next bytes
        /// constructs it; an event that no class matches is skipped by its length and gives null.
        /// </summary>
        public static MetaEvent Parse(Stream stream)
        {
            long start = stream.Position;
            foreach (MetaEvent prototype in prototypes)
            {
                stream.Position = start;
                byte[] mask = prototype.identifyingBytesMask;
                if (System.Linq.Enumerable.SequenceEqual(ParseUtils.SafelyReadBytes(stream, mask.Length), mask))
                    return prototype.Construct(stream);
            }

            stream.Position = start + 1;
            ParseUtils.SafelyReadBytes(stream, (int)VariableLengthQuantity.FromStream(stream));
            return null;
        }
    }
}
