/*
 * A singleton that exposes player preferences as properties backed directly by PlayerPrefs, so
 * each get reads storage and each set writes it, with no caching. Missing keys read as 0, which
 * means tutorial not passed, WARMUP, difficulty 0 and friends off.
 */
using UnityEngine;
using System;

public class PlayerSetting : Utils.Singleton<PlayerSetting>
{
    public int tutorialState
    {
        get {
            return PlayerPrefs.GetInt("tutorialProgress", 0);
        }
        set {
            PlayerPrefs.SetInt("tutorialProgress", value);
        }
    }

    public SongCategory lastChoosenSongCategory
    {
        get
        {
            // A stored value outside SongCategory, such as 7, falls back to WARMUP instead of
            // producing an undefined enum value.
            int toConvert = PlayerPrefs.GetInt("lastChoosenSongCategory", 0);

            if (Enum.IsDefined(typeof(SongCategory), toConvert))
                return (SongCategory)toConvert;

            return SongCategory.WARMUP;
        }
        set
        {
            PlayerPrefs.SetInt("lastChoosenSongCategory", (int)value);
        }
    }

    public int lastPlayedDifficulty
    {
        get
        {
            return PlayerPrefs.GetInt("lastPlayedDifficulty", 0);
        }
        set
        {
            PlayerPrefs.SetInt("lastPlayedDifficulty", value);
        }
    }

    public bool wantsToSeeFriendsInRankings
    {
        get
        {
            // Only a stored 1 counts as true.
            return PlayerPrefs.GetInt("wantsToSeeFriendsInRankings", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("wantsToSeeFriendsInRankings", value ? 1 : 0);
        }
    }
}

/// <summary>
/// Values of PlayerSetting.tutorialState; the stored default 0 means not passed.
/// </summary>
public enum TutorialState
{
    NOT_PASSED = 0,
    PASSED = 1
}
