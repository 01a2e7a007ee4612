using MidiLoader;
using MidiLoader.Events;
using MidiLoader.Events.ChannelVoice;
using MidiLoader.Events.Meta;
using System.Collections.Generic;
using System.Linq;

namespace Sequencer
{
    /// <summary>
    /// Turns a loaded MIDI file into FakeTracks: one for each track with at least one note-on,
    /// named by its track name event, with the note-on times in seconds.
    /// </summary>
    public class Sequencer
    {
        private const uint DEFAULT_TEMPO = 500000;

        public FakeTrack[] fakeTracks;

        public Sequencer(Loader loader)
        {
            // Tempo changes apply to every track; in a format 1 file the first track holds them.
            List<SetTempoMetaEvent> tempoMap = loader.tracks.SelectMany(track => track.OfType<SetTempoMetaEvent>())
                .OrderBy(tempo => tempo.absoluteTime).ToList();
            var result = new List<FakeTrack>();

            foreach (List<MidiEvent> track in loader.tracks)
            {
                // A note-on with velocity 0 is a note-off.
                FakeNoteOn[] noteOns = track.OfType<NoteOnMidiEvent>().Where(note => note.velocity > 0)
                    .Select(note => new FakeNoteOn() { realtime = ToSeconds(note.absoluteTime, tempoMap, loader.division) })
                    .ToArray();
                if (noteOns.Length == 0)
                    continue;

                TrackOrSequenceNameMetaEvent name = track.OfType<TrackOrSequenceNameMetaEvent>().FirstOrDefault();
                result.Add(new FakeTrack()
                {
                    name = name == null ? "" : name.trackOrSequenceName,
                    noteOns = noteOns
                });
            }

            fakeTracks = result.ToArray();
        }

        /// <summary>
        /// Each span between tempo changes lasts its ticks times the tempo (microseconds a quarter
        /// note) over the division (ticks a quarter note).
        /// </summary>
        static float ToSeconds(ulong tick, List<SetTempoMetaEvent> tempoMap, ushort division)
        {
            double seconds = 0;
            ulong lastTick = 0;
            uint tempo = DEFAULT_TEMPO;

            foreach (SetTempoMetaEvent change in tempoMap)
            {
                if (change.absoluteTime >= tick)
                    break;

                seconds += (change.absoluteTime - lastTick) * (double)tempo / 1000000 / division;
                lastTick = change.absoluteTime;
                tempo = change.microsecondsPerQuarterNote;
            }

            return (float)(seconds + (tick - lastTick) * (double)tempo / 1000000 / division);
        }
    }
}
