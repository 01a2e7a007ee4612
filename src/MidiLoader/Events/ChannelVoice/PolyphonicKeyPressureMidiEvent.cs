/*
 * Polyphonic key pressure (aftertouch) event: the channel comes from the status byte, then the
 * note and how hard it is pressed, one 7-bit data byte each.
 */
namespace MidiLoader.Events.ChannelVoice
{
    public class PolyphonicKeyPressureMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort note;
        public ushort pressureValue;

        /// <summary>
        /// High nibble 0xA marks polyphonic key pressure, and two data bytes follow.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0xA0; }
        }

        protected override ushort dataBytesCount
        {
            get { return 2; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            // E.g. 0xA2 0x40 0x7F gives channel 2, note 64, pressure 127.
            return new PolyphonicKeyPressureMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                note = (ushort)(dataBytes[0] & 0x7F),
                pressureValue = (ushort)(dataBytes[1] & 0x7F)
            };
        }
    }
}
