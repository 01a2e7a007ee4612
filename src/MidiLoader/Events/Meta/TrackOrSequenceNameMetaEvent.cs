/*
 * Meta event of type 0x03 carrying a track or sequence name decoded by TextBasedMetaEvent.
 */
namespace MidiLoader.Events.Meta
{
    public class TrackOrSequenceNameMetaEvent : TextBasedMetaEvent
    {
        /// <summary>
        /// Type byte 0x03 identifies this event among meta events.
        /// </summary>
        private static byte[] identifyingMask = new byte[]
        {
            0x03
        };

        public string trackOrSequenceName;

        protected override byte[] identifyingBytesMask
        {
            get { return identifyingMask; }
        }

        protected override TextBasedMetaEvent Construct(string parsedText)
        {
            return new TrackOrSequenceNameMetaEvent()
            {
                trackOrSequenceName = parsedText
            };
        }

        /// <summary>
        /// Adds the decoded name to the base description.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ", name: " + trackOrSequenceName;
        }
    }
}
