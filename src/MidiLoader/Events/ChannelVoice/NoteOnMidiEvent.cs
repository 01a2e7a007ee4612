namespace MidiLoader.Events.ChannelVoice
{
    public class NoteOnMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort note;
        public ushort velocity;

        /// <summary>
        /// High nibble 0x9 marks note on; a velocity of 0 means note off, and two data bytes follow.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0x90; }
        }

        protected override ushort dataBytesCount
        {
            get { return 2; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            return new NoteOnMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                note = (ushort)(dataBytes[0] & 0x7F),
                velocity = (ushort)(dataBytes[1] & 0x7F)
            };
        }
    }
}
