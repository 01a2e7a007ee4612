/*
 * Shared parsing for text meta events: reads a variable-length byte count, then that many bytes,
 * decodes them as ASCII and lets the subclass build the event.
 */
using MidiLoader.Parser;
using System.IO;
using System.Text;

namespace MidiLoader.Events.Meta
{
    public abstract class TextBasedMetaEvent : MetaEvent
    {
        protected abstract TextBasedMetaEvent Construct(string parsedText);

        protected override MetaEvent Construct(Stream stream)
        {
            ulong textLength = VariableLengthQuantity.FromStream(stream);
            byte[] text = ParseUtils.SafelyReadBytes(stream, (int)textLength);

            return Construct(Encoding.ASCII.GetString(text));
        }
    }
}
