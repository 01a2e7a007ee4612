/*
 * Program change event: the channel comes from the status byte's low nibble and a program number
 * from 0 to 127 comes from its single data byte.
 */
namespace MidiLoader.Events.ChannelVoice
{
    public class ProgramChangeMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort program;

        /// <summary>
        /// High nibble 0xC marks program change, and one data byte follows.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0xC0; }
        }

        protected override ushort dataBytesCount
        {
            // Parse reads exactly this many bytes, so a count of two would swallow the next
            // event's delta time.
            get { return 1; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            return new ProgramChangeMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                program = (ushort)(dataBytes[0] & 0x7F)
            };
        }
    }
}
