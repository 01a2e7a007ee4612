using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Utils;
using Xunit;

public class GameplayTests : EngineTest
{
    // A press starts the lead-in at 0.5 s, the clip plays from 2.5 s with drum notes every 0.5 s
    // from its first second: hits at 4 to 5 s, a miss at 5.25 s, hits at 5.5 and 6 s.
    static readonly float[] presses = { 0.5f, 4f, 4.5f, 5f, 5.25f, 5.5f, 6f };

    [Fact]
    public void WholeSongScoresHitsAndAMissThenLoadsTheSuccessScene()
    {
        // Marking the tutorial as passed keeps it from pausing the song on the first beat.
        PlayerSetting.get.tutorialState = (int)TutorialState.PASSED;
        Score.CorrectHitEffect(1f);

        // The run is split at 5.1 s and 5.3 s so the music volume, drum pitch and combo can be
        // checked between presses. Each later Scenes.Run is given only the presses still ahead.
        List<string> lines = Play("gameplay", 5.1f, presses);
        AudioSource drumSource = Object.FindObjectOfType<DrumController>().GetComponent<AudioSource>();
        AudioSource music = GameplayBehaviour.Get.GetComponent<AudioSource>();
        Assert.Equal(1f, music.volume);
        Assert.InRange(drumSource.pitch, 1.05f, 1.2f);

        // The miss at 5.25 s halves the music volume and leaves a combo of 2.
        Scenes.Run(presses.Skip(4), new string[0], 5.3f, lines.Add);
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(2u, Score.combo);

        // At 6 s the drum text reads 11 at x4: after the miss, the hits at 5.5 s and 6 s raise the
        // combo from 2 to 4.
        Scenes.Run(presses.Skip(5), new string[0], 30f, lines.Add);
        Assert.Contains("0.02 Drum Text: Download: 0%", lines);
        Assert.Contains("0.03 Drum Text: Press anything to start!", lines);
        Assert.Contains("0.50 Drum animation: tapCorrect", lines);
        Assert.Contains("5.25 Drum animation: tapIncorrect", lines);
        Assert.Contains("6.00 Drum Text: 11 x4", lines);
        Assert.Contains("9.53 scene: success", lines);
        Assert.Equal(11u, Score.points);
        Assert.Equal(4u, Score.bestCombo);
        // The percentage is compared to three decimals; 500/9 is about 55.556.
        Assert.Equal(500f / 9f, Score.percentage, 3);
    }

    [Fact]
    public void RingsAreAcceptedInsideTwiceTheToleranceRejectedOnceInsideThriceAndPooled()
    {
        var spawner = new GameObject("Rings").AddComponent<RingsSpawnerBeatFeatureBehaviour>();
        spawner.transform.position = new Vector3(1f, 2f, 0f);
        // Every time below is the note's time plus reach, minus some multiple of the tolerance
        // (0.25).
        float tolerance = spawner.tapTolerance;
        float reach = spawner.secondsBeforeNote;
        Assert.Equal(0.25f, tolerance);

        spawner.OnNote(0f);
        // At 2.1 tolerances early, a reject finds no ring.
        spawner.OnUpdate(reach - 2.1f * tolerance);
        Assert.Null(spawner.TryToRejectRing());
        // At 1.9 tolerances early, an accept fails but a reject takes the ring, and only once.
        // After that, even at 0.9 tolerances there is no ring left to accept.
        spawner.OnUpdate(reach - 1.9f * tolerance);
        Assert.Null(spawner.TryToAcceptRing());
        Assert.Equal(Ring.State.REJECTED, spawner.TryToRejectRing().state);
        Assert.Null(spawner.TryToRejectRing());
        spawner.OnUpdate(reach - 0.9f * tolerance);
        Assert.Null(spawner.TryToAcceptRing());

        spawner.OnNote(1f);
        // The ring for the note at 1 s is accepted at 0.9 tolerances, and only once.
        spawner.OnUpdate(1f + reach - 0.9f * tolerance);
        Ring accepted = spawner.TryToAcceptRing();
        Assert.Equal(Ring.State.ACCEPTED, accepted.state);
        Assert.Null(spawner.TryToAcceptRing());

        // The first ring has passed the drum and is hidden; the next note shows it again.
        spawner.OnNote(2f);
        // Three notes made only two renderers, so the third note reused the first ring.
        Renderer[] renderers = Object.FindObjectsOfType<Renderer>();
        Assert.Equal(2, renderers.Length);
        Assert.All(renderers, renderer => Assert.True(renderer.enabled));
        // A reused ring is still placed on the spawner, not moved by its offset once more.
        Assert.All(renderers, renderer => Assert.Equal(2f, renderer.transform.position.y));
    }

    [Fact]
    public void SongCacheKeepsFiveAndMissingFilesNeverCallBack()
    {
        // Songs are read from this test's folder: six songs that each have a clip and an asset,
        // and clipOnly, which has a clip but no asset.
        Application.dataPath = folder;
        string[] ids = Enumerable.Range(0, 6).Select(i => "song" + i).ToArray();
        foreach (string id in ids.Append("clipOnly"))
            CopyShipped("hackymp3/demo.wav", "Resources/hackymp3/" + id + ".wav");
        foreach (string id in ids)
            CopyShipped("hackyassets/demo.asset", "Resources/hackyassets/" + id + ".asset");
        var downloader = new SongsDownloader();
        var ready = new List<string>();
        System.Action<string> ask = id => downloader.GetOrDownloadSong(id, progress => { }, song => ready.Add(song.songId));

        // The songs are asked for in this order: song0 to song4, song0 again, song5, then
        // clipOnly. Every one except clipOnly calls back at once, in order; clipOnly never does.
        foreach (string id in ids.Take(5).Append(ids[0]).Append(ids[5]).Append("clipOnly"))
            ask(id);
        Assert.Equal(ids.Take(5).Append(ids[0]).Append(ids[5]), ready);

        // Once the files are deleted, only cached songs can still call back. song0 was asked for
        // again before song5 arrived, so song1 was the least recently asked, and it is the one
        // dropped to keep five.
        Directory.Delete(Path.Combine(folder, "Resources"), true);
        ready.Clear();
        foreach (string id in ids)
            ask(id);
        Assert.Equal(ids.Where(id => id != ids[1]), ready);
    }

    [Fact]
    public void TapFeaturesReactDuringTheSong()
    {
        PlayerSetting.get.tutorialState = (int)TutorialState.PASSED;
        List<string> lines = Play("gameplay", 5.1f, presses);

        // After 5.1 s of hits, the camera's parent has moved off centre and the background has
        // some colour. The particle system holds 1000 particles and the waving amplitude is 1.
        Camera camera = Camera.main;
        Assert.NotEqual(0f, camera.transform.parent.localPosition.x);
        Assert.True(HSVColor.FromColor(camera.backgroundColor).saturation > 0f);
        Assert.Equal(1000, Object.FindObjectOfType<ParticleSystem>().particleCount);
        Assert.Equal(1f, Object.FindObjectOfType<WavingInfoTapFeatureBehaviour>().calculatedAmplitude);
        Assert.Contains("5.00 Combo: x4", lines);
        Assert.Contains("5.00 Shadow animation: bump", lines);
    }

    [Fact]
    public void TresholdsPickTheLastReachedAndNoneGivesZero()
    {
        var waving = new GameObject("Waving").AddComponent<WavingInfoTapFeatureBehaviour>();
        // With difficultyFactor 2, the amplitude is the reached threshold's factor times 2. A
        // factor of 0.5 gives 1, a factor of 1 gives 2, and no reached threshold gives 0.
        waving.difficultyFactor = 2f;
        waving.tresholds.Add(new TresholdedTapFeatureBehaviour.FeatureTreshold { minCombo = 3, factor = 0.5f });
        waving.tresholds.Add(new TresholdedTapFeatureBehaviour.FeatureTreshold { minCombo = 5, factor = 1f });

        var amplitudes = new List<float>();
        Score.Clear();
        amplitudes.Add(waving.calculatedAmplitude);
        for (int i = 0; i < 5; i++)
        {
            Score.CorrectHitEffect(1f);
            amplitudes.Add(waving.calculatedAmplitude);
        }

        // The amplitudes are read after Score.Clear and then after each of five hits. They show
        // the combo-3 threshold reached after the second hit and the combo-5 threshold after the
        // fourth.
        Assert.Equal(new[] { 0f, 0f, 1f, 1f, 2f, 2f }, amplitudes);
    }

    [Fact]
    public void FeaturesAreInactiveBelowMinDifficultyOrMinCombo()
    {
        var shadow = new GameObject("Shadow");
        Animator animator = shadow.AddComponent<Animator>();
        var bumper = shadow.AddComponent<ShadowBumperTapFeature>();
        bumper.minDifficulty = 1;
        bumper.minCombo = 2;
        Host.Frame();

        // The first tap comes at difficulty 0, below minDifficulty. The second comes after
        // Score.Clear, below minCombo. Neither tap triggers anything.
        Score.CorrectHitEffect(1f);
        bumper.CorrectTap();
        CurrentSong.difficulty = 1;
        Score.Clear();
        bumper.IncorrectTap();
        Assert.Empty(animator.triggers);

        // Once both minimums are met, a correct tap and an incorrect tap each trigger bump.
        Score.CorrectHitEffect(1f);
        bumper.CorrectTap();
        bumper.IncorrectTap();
        Assert.Equal(new[] { "bump", "bump" }, animator.triggers);
    }

    [Fact]
    public void TresholdEffectAdvancesOneStepATap()
    {
        var effect = new GameObject("Effect").AddComponent<TresholdEffectTapFeatureBehaviour>();
        effect.comboText = new GameObject("Combo").AddComponent<UnityEngine.UI.Text>();
        // Four hits show as x5. The three taps pass only the two listed thresholds, so the
        // animator gets two triggers, not three.
        effect.tresholdsToVisualize = new[] { 2, 3 };
        Host.Frame();

        Score.Clear();
        for (int i = 0; i < 4; i++)
            Score.CorrectHitEffect(1f);
        for (int i = 0; i < 3; i++)
            effect.CorrectTap();

        Assert.Equal("x5", effect.comboText.text);
        Assert.Equal(2, effect.GetComponent<Animator>().triggers.Count);
    }

    [Fact]
    public void TutorialPausesOnTheFirstBeatOnceAndNeverAgain()
    {
        // The first beat, near 3.52 s, shows the tutorial and pauses play. The press at 3.6 s
        // doesn't resume it; the press at 4 s does, and it scores one point.
        List<string> lines = Play("gameplay", 3.7f, new[] { 0.5f, 3.6f });
        Assert.Contains("3.52 Tutorial: shown", lines);
        Assert.True(GameplayBehaviour.Get.paused);

        Scenes.Run(new[] { 4f }, new string[0], 4.1f, lines.Add);
        Assert.False(GameplayBehaviour.Get.paused);
        Assert.Equal(1u, Score.points);

        Host.Reset();
        // Setting the prefs path to itself reloads the saved settings. The second run therefore
        // treats the tutorial as done: it isn't shown, its feature object is gone, and play isn't
        // paused.
        PlayerPrefs.filePath = PlayerPrefs.filePath;
        lines = Play("gameplay", 4.1f, new[] { 0.5f });
        Assert.DoesNotContain(lines, line => line.EndsWith("Tutorial: shown"));
        Assert.Null(Object.FindObjectOfType<OneTimeTutorialBeatFeatureBehaviour>());
        Assert.False(GameplayBehaviour.Get.paused);
    }
}
