/*
 * Static state that carries the chosen song, difficulty index and menu color between scenes, plus
 * enums for difficulty and song category.
 */
using UnityEngine;

public static class CurrentSong
{
    public static SongsListDataBehaviour.SongInfo info;
    public static int difficulty = 0;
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
