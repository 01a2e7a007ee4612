using System.Collections.Generic;
using System.IO;
using System.Linq;
using MidiFakeSequencer;
using MidiFakeSequencer.Exceptions;
using MidiLoader;
using MidiLoader.Exceptions;
using MidiLoader.Parser;
using Sequencer;
using Xunit;

public class MidiTests : EngineTest
{
    // Format 1, two tracks, 96 ticks a quarter note. The tempo track halves the quarter note from
    // 500000 to 250000 microseconds at tick 192 (1 s) and holds an unknown meta event. The drum
    // track has its name, a sysex event, note-ons at ticks 0 and 96 (running status), a velocity-0
    // note-on, a program change, a note-on at tick 288 (1.25 s) and a pitch bend.
    static readonly byte[] file =
    {
        0x4D, 0x54, 0x68, 0x64, 0, 0, 0, 6, 0, 1, 0, 2, 0, 96,
        0x4D, 0x54, 0x72, 0x6B, 0, 0, 0, 25,
        0, 0xFF, 0x51, 3, 0x07, 0xA1, 0x20,
        0x81, 0x40, 0xFF, 0x51, 3, 0x03, 0xD0, 0x90,
        0, 0xFF, 0x7F, 2, 1, 2,
        0, 0xFF, 0x2F, 0,
        0x4D, 0x54, 0x72, 0x6B, 0, 0, 0, 38,
        0, 0xFF, 0x03, 4, 0x44, 0x72, 0x75, 0x6D,
        0, 0xF0, 2, 0x7E, 0xF7,
        0, 0x99, 38, 100,
        0x60, 38, 80,
        0, 38, 0,
        0x60, 0xC9, 5,
        0x60, 0x99, 38, 100,
        0, 0xE9, 0, 0x40,
        0, 0xFF, 0x2F, 0
    };

    Loader Load(byte[] bytes)
    {
        string path = Path.Combine(folder, "song.mid");
        File.WriteAllBytes(path, bytes);
        return new Loader(path);
    }

    [Fact]
    public void ReadsTracksAndNoteOnTimesThroughTheTempoMap()
    {
        Loader loader = Load(file);
        FakeTrack[] tracks = new Sequencer.Sequencer(loader).fakeTracks;

        Assert.Equal(HeaderFormat.MULTIPLE_TRACKS, loader.format);
        Assert.Equal("Drum", Assert.Single(tracks).name);
        Assert.Equal(new[] { 0f, 0.5f, 1.25f }, tracks[0].noteOns.Select(note => note.realtime));
    }

    [Fact]
    public void MalformedFilesThrow()
    {
        byte[] badChunk = (byte[])file.Clone();
        badChunk[3] = 0x78;
        Assert.Throws<MidiParseException>(() => Load(badChunk));
        Assert.Throws<MidiParseException>(() => Load(file.Take(file.Length - 5).ToArray()));
    }

    [Fact]
    public void SequencePlayerFiresNotesAheadThroughAnAlias()
    {
        var asset = new SequenceAsset
        {
            tracks = new[] { new FakeTrack { name = "Kit", noteOns = new[] { new FakeNoteOn { realtime = 1f }, new FakeNoteOn { realtime = 2f } } } },
            trackNamesAliases = new[] { new SequenceAsset.TrackNameAlias { alias = "Drum", original = "Kit" } }
        };
        var notes = new List<float>();
        var player = new SequencePlayer(asset);
        player.AddListener(new TrackListener("Drum", 0.5f, notes.Add, time => { }));

        player.Update(0.9f);
        player.Start();
        player.Update(0.4f);
        Assert.Empty(notes);
        player.Update(0.6f);
        player.Update(3f);
        Assert.Equal(new[] { 0.6f, 3f }, notes);
        Assert.Throws<FakeSequencerException>(() => player.AddListener(new TrackListener("Bass", 0f, notes.Add, time => { })));
    }

    [Fact]
    public void TracksViewAdvancesEachTrackWithPlayback()
    {
        List<string> lines = Play("tracks", 4.1f, new float[0]);

        Assert.Contains(lines, line => line.StartsWith("1.02 labels: ") && line.EndsWith(" | Drum (0) | Bass (0)"));
        Assert.Contains(lines, line => line.StartsWith("2.02 labels: ") && line.EndsWith(" | Drum (2) | Bass (1)"));
        Assert.Contains(lines, line => line.StartsWith("4.02 labels: ") && line.EndsWith(" | Drum (6) | Bass (3)"));

        // Loaded two seconds into the run, an indicator still pulses on its track's beat.
        UnityEngine.Host.Reset();
        Frames(120);
        Play("tracks", 3.6f, new float[0]);
        Assert.True(UnityEngine.Object.FindObjectOfType<CircleCutOffController>().indicators[0].localScale.x > 0.5f);
    }
}
