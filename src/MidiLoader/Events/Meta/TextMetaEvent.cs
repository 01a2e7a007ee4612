/*
 * Meta event of type 0x01 holding free text, built from the string decoded by TextBasedMetaEvent.
 */
using MidiLoader.Parser;

namespace MidiLoader.Events.Meta
{
    public class TextMetaEvent : TextBasedMetaEvent
    {
        /// <summary>
        /// The single type byte that marks a text meta event.
        /// </summary>
        private static byte[] identifyingMask = new byte[]
        {
            0x01
        };

        public string text;

        protected override byte[] identifyingBytesMask
        {
            get { return identifyingMask; }
        }

        protected override TextBasedMetaEvent Construct(string parsedText)
        {
            return new TextMetaEvent()
            {
                text = parsedText
            };
        }

        /// <summary>
        /// Appends the text to the base class's description.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ", text: " + text;
        }
    }
}
