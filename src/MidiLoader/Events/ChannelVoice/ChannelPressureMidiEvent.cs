/*
 * Parses a MIDI channel pressure message, whose status byte has 0xD0 in its high nibble and which
 * carries one data byte.
 */
namespace MidiLoader.Events.ChannelVoice
{
    public class ChannelPressureMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort pressureValue;

        protected override byte firstFourBitsMask
        {
            get { return 0xD0; }
        }

        protected override ushort dataBytesCount
        {
            get { return 1; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            // The low nibble is the channel and the data byte keeps 7 bits; status 0xD3 with data
            // 0x40 gives channel 3, pressure 64.
            return new ChannelPressureMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                pressureValue = (ushort)(dataBytes[0] & 0x7F)
            };
        }
    }
}
