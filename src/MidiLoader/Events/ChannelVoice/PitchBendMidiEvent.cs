namespace MidiLoader.Events.ChannelVoice
{
    public class PitchBendMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort value;

        /// <summary>
        /// High nibble 0xE marks pitch bend, and two data bytes follow.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0xE0; }
        }

        protected override ushort dataBytesCount
        {
            get { return 2; }
        }

        /// <summary>
        /// The two data bytes are the low and high 7 bits of a 14-bit value; 8192 is the centre.
        /// </summary>
        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            return new PitchBendMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                value = (ushort)((dataBytes[1] & 0x7F) << 7 | (dataBytes[0] & 0x7F))
            };
        }
    }
}
