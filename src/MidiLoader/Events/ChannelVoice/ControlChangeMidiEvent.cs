/*
 * Control change event: the channel comes from the status byte's low nibble, then a controller
 * number and its value come from the two data bytes, each masked to 7 bits.
 */
namespace MidiLoader.Events.ChannelVoice
{
    public class ControlChangeMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort controller;
        public ushort value;

        /// <summary>
        /// High nibble 0xB marks control change, and two data bytes follow.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0xB0; }
        }

        protected override ushort dataBytesCount
        {
            get { return 2; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            // The 0x7F masks drop a stray high bit, so each value stays within 0 to 127.
            return new ControlChangeMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                controller = (ushort)(dataBytes[0] & 0x7F),
                value = (ushort)(dataBytes[1] & 0x7F)
            };
        }
    }
}
