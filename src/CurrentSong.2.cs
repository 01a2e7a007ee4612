using UnityEngine;

/// <summary>
/// Static, so the chosen song survives scene loads.
/// </summary>
public static class CurrentSong
{
    public static SongsListDataBehaviour.SongInfo info;
    public static int difficulty;
    public static Color menuCameraColor;
}

public enum Difficulty
{
    EASY = 0,
    NORMAL = 1,
    HARD = 2
}

public enum SongCategory
{
    WARMUP = 0,
    POP = 1,
    GEEKY = 2,
    CLASSICAL = 3
}
