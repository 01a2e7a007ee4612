/*
 * Parses a whole MIDI file, held in memory, into one event list per track with absolute tick
 * times. The constructor reads the header chunk, then exactly as many track chunks as the header
 * announces. ReadChunk checks each chunk's four-letter id and returns its body as a separate
 * stream, so a parser that overruns fails at the chunk's end instead of reading the next chunk.
 * ReadTrack adds up delta times and hands each event, by its status byte, to the meta or channel
 * voice parser.
 */
using MidiLoader.Events;
using MidiLoader.Events.ChannelVoice;
using MidiLoader.Events.Meta;
using MidiLoader.Exceptions;
using MidiLoader.Parser;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MidiLoader
{
    /// <summary>
    /// Reads a Standard MIDI File: the MThd header chunk, then one MTrk chunk a track.
    /// </summary>
    public class Loader
    {
        public HeaderFormat format { get; private set; }

        /// <summary>
        /// Ticks per quarter note.
        /// </summary>
        public ushort division { get; private set; }

        public List<List<MidiEvent>> tracks = new List<List<MidiEvent>>();

        public Loader(string path)
        {
            Stream stream = new MemoryStream(File.ReadAllBytes(path));

            Stream header = ReadChunk(stream, "MThd");
            // The header body holds format, track count and division, two big-endian bytes each;
            // any further header bytes stay unread in the chunk stream.
            format = (HeaderFormat)ParseUtils.ReadUInt(header, 2);
            uint tracksCount = ParseUtils.ReadUInt(header, 2);
            division = (ushort)ParseUtils.ReadUInt(header, 2);

            // Chunks after the counted ones are never read; a chunk with another id in their place
            // throws.
            for (int i = 0; i < tracksCount; i++)
                tracks.Add(ReadTrack(ReadChunk(stream, "MTrk")));
        }

        static Stream ReadChunk(Stream stream, string expectedId)
        {
            string id = Encoding.ASCII.GetString(ParseUtils.SafelyReadBytes(stream, 4));
            if (id != expectedId)
                throw new MidiParseException("Expected chunk " + expectedId + " but found " + id + ".");

            uint length = ParseUtils.ReadUInt(stream, 4);
            return new MemoryStream(ParseUtils.SafelyReadBytes(stream, (int)length));
        }

        /// <summary>
        /// Each event follows its delta time. A data byte where a status byte belongs repeats the
        /// last channel status (running status). Sysex events and unknown meta events are skipped.
        /// </summary>
        static List<MidiEvent> ReadTrack(Stream stream)
        {
            var events = new List<MidiEvent>();
            ulong time = 0;
            byte runningStatus = 0;

            while (stream.Position < stream.Length)
            {
                time += VariableLengthQuantity.FromStream(stream);
                byte status = ParseUtils.SafelyReadBytes(stream, 1)[0];
                MidiEvent midiEvent = null;

                if (status == 0xFF)
                    midiEvent = MetaEvent.Parse(stream);
                else if (status == 0xF0 || status == 0xF7)
                    ParseUtils.SafelyReadBytes(stream, (int)VariableLengthQuantity.FromStream(stream));
                else
                {
                    if (status < 0x80)
                    {
                        if (runningStatus == 0)
                            throw new MidiParseException("A data byte came before any status byte.");
                        // Steps back one byte so that the channel parser reads this byte as its
                        // first data byte.
                        stream.Position--;
                        status = runningStatus;
                    }
                    // Only channel statuses are remembered; meta and sysex events leave the
                    // running status unchanged.
                    runningStatus = status;
                    midiEvent = ChannelVoiceMidiEvent.Parse(status, stream);
                }

                if (midiEvent != null)
                {
                    midiEvent.absoluteTime = time;
                    events.Add(midiEvent);
                }
            }

            return events;
        }
    }
}
