/*
 * Note off event: the channel comes from the status byte's low nibble, and the note number and
 * release velocity come from the two data bytes, each 0 to 127.
 */
namespace MidiLoader.Events.ChannelVoice
{
    public class NoteOffMidiEvent : ChannelVoiceMidiEvent
    {
        public ushort channel;
        public ushort note;
        public ushort velocity;

        /// <summary>
        /// High nibble 0x8 marks note off, and two data bytes follow.
        /// </summary>
        protected override byte firstFourBitsMask
        {
            get { return 0x80; }
        }

        protected override ushort dataBytesCount
        {
            get { return 2; }
        }

        protected override ChannelVoiceMidiEvent Construct(byte statusByte, byte[] dataBytes)
        {
            // E.g. status 0x81 with data 0x3C 0x40 gives channel 1, note 60, velocity 64.
            return new NoteOffMidiEvent()
            {
                channel = (ushort)(statusByte & 0x0F),
                note = (ushort)(dataBytes[0] & 0x7F),
                velocity = (ushort)(dataBytes[1] & 0x7F)
            };
        }
    }
}
