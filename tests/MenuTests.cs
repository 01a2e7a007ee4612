/*
 * Tests the menu side of the game: the rankings screen driven by timed button clicks, the song
 * catalogue and its row filler, the difficulty table, and the player settings kept in preferences.
 * For the catalogue and difficulty cases, Application.dataPath is pointed at the test's folder and
 * JSON files are written there. The other cases read the shipped Assets data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void RankingsFillTheSongSwitchDifficultyAndPlayAtIt()
    {
        // The buttons Friends, HARD and Play are clicked in that order. The lines at 0.05 s and
        // 0.07 s show each click's effect.
        List<string> lines = Play("rankings", 1f, new float[0], "Friends", "HARD", "Play");
        Assert.Contains("0.03 Title: Placeholder Band:  Demo Beat", lines);
        Assert.Contains("0.03 Status: [state: not played]", lines);
        Assert.Contains("0.03 Duration: 0:06 min.", lines);
        Assert.Contains("0.03 Play Label: PLAY EASY ->", lines);
        Assert.Contains("0.05 Friends: checked", lines);
        Assert.Contains("0.07 HARD: highlighted", lines);
        Assert.Contains("0.07 Play Label: PLAY HARD ->", lines);
        Assert.Equal("gameplay", Application.loadedLevelName);
        Assert.Equal((int)Difficulty.HARD, CurrentSong.difficulty);
        // The song then starts with HARD's tap tolerance of 0.15, the same value the difficulty
        // table gives.
        Assert.Equal(0.15f, UnityEngine.Object.FindObjectOfType<RingsSpawnerBeatFeatureBehaviour>().tapTolerance);

        // The next rankings screen restores both choices; Return loads the songs list.
        lines = Play("rankings", 2f, new float[0], "Return");
        Assert.Contains(lines, line => line.EndsWith("Play Label: PLAY HARD ->"));
        Assert.Contains(lines, line => line.EndsWith("Friends: checked"));
        Assert.Equal("songsList", Application.loadedLevelName);
    }

    [Fact]
    public void CatalogueSortsByUnlockCountThenNameAndLoadsSongFiles()
    {
        Application.dataPath = folder;
        // Song c has no songsToUnlock, so it sorts first. Songs a and b share a count of 1 and
        // fall back to name order. Only a has song files, so b's loads throw.
        Write("Resources/SongsList.prefab", @"{ ""SongsListDataBehaviour, Assembly-CSharp"": { ""songs"": [
            { ""identifier"": ""b"", ""category"": ""POP"", ""name"": ""B"", ""songsToUnlock"": 1, ""duration"": 125 },
            { ""identifier"": ""c"", ""category"": ""POP"", ""name"": ""C"" },
            { ""identifier"": ""a"", ""category"": ""POP"", ""name"": ""A"", ""songsToUnlock"": 1 },
            { ""identifier"": ""w"", ""category"": ""WARMUP"", ""name"": ""W"" } ] } }");
        CopyShipped("hackymp3/demo.wav", "Resources/Songs/a/a.wav");
        CopyShipped("hackyassets/demo.asset", "Resources/Songs/a/a.asset");

        SongsListDataBehaviour.SongInfo[] pop = SongsListDataBehaviour.LoadInstance().GetSortedSongsForCategory(SongCategory.POP);

        Assert.Equal(new[] { "c", "a", "b" }, pop.Select(song => song.identifier));
        Assert.Equal(6f, pop[1].LoadClip().length, 3);
        Assert.Equal("Drum", pop[1].LoadSongAsset().tracks[0].name);
        Assert.Throws<Exception>(() => pop[2].LoadClip());
        Assert.Throws<Exception>(() => pop[2].LoadSongAsset());

        var row = new GameObject("Row");
        foreach (string child in new[] { "Title", "Status", "Duration" })
            new GameObject(child, typeof(Text)).transform.parent = row.transform;
        // A locked row fills its Title, Status and Duration children, found by name. b's
        // 125-second duration reads as 2:05 min.
        SongFiller.FillLocked(row.transform, pop[2]);
        Assert.Equal("Arti...", row.transform.Find("Title").GetComponent<Text>().text);
        Assert.Equal("[state: [beat -999 more songs to unlock]]", row.transform.Find("Status").GetComponent<Text>().text);
        Assert.Equal("2:05 min.", row.transform.Find("Duration").GetComponent<Text>().text);
    }

    [Fact]
    public void DifficultyTableFallsBackToDefaults()
    {
        Assert.Equal(0.15f, DifficultiesListBehaviour.LoadInfoFromInt((int)Difficulty.HARD).tapTolerance);
        // Index 7 has no entry, so every field takes its default: a tolerance of 0.2 and
        // multipliers of 1.
        DifficultiesListBehaviour.DifficultyInfo outOfRange = DifficultiesListBehaviour.LoadInfoFromInt(7);
        Assert.Equal(0.2f, outOfRange.tapTolerance);
        Assert.Equal(1f, outOfRange.featuresFactorsMultiplier);

        Application.dataPath = folder;
        // A written table that lists only EASY replaces the shipped one. HARD, which isn't listed,
        // gets the same defaults as an out-of-range index.
        Write("Resources/DifficultiesList.prefab", @"{ ""DifficultiesListBehaviour, Assembly-CSharp"": { ""difficulties"": [
            { ""difficulty"": ""EASY"", ""tapTolerance"": 0.3 } ] } }");
        Assert.Equal(0.3f, DifficultiesListBehaviour.LoadInfoFromDifficulty(Difficulty.EASY).tapTolerance);
        DifficultiesListBehaviour.DifficultyInfo unlisted = DifficultiesListBehaviour.LoadInfoFromDifficulty(Difficulty.HARD);
        Assert.Equal(0.2f, unlisted.tapTolerance);
        Assert.Equal(1f, unlisted.ringAnimationDurationMultiplier);
    }

    [Fact]
    public void SettingsSurviveARunAndAnUnknownCategoryFallsBackToWarmup()
    {
        PlayerSetting.get.lastChoosenSongCategory = SongCategory.GEEKY;
        PlayerSetting.get.wantsToSeeFriendsInRankings = true;
        PlayerPrefs.Save();
        // After Save, setting the path to itself reloads from the file, so the values read back
        // come from disk.
        PlayerPrefs.filePath = PlayerPrefs.filePath;

        Assert.Equal(SongCategory.GEEKY, PlayerSetting.get.lastChoosenSongCategory);
        Assert.True(PlayerSetting.get.wantsToSeeFriendsInRankings);

        // Stored values outside the expected range fall back: category 9 reads as WARMUP, and flag
        // 2 reads as false rather than as just any non-zero value.
        PlayerPrefs.SetInt("lastChoosenSongCategory", 9);
        PlayerPrefs.SetInt("wantsToSeeFriendsInRankings", 2);
        Assert.Equal(SongCategory.WARMUP, PlayerSetting.get.lastChoosenSongCategory);
        Assert.False(PlayerSetting.get.wantsToSeeFriendsInRankings);
    }
}
