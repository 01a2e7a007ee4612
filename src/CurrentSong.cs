using UnityEngine;

public static class CurrentSong
{
    /// <summary>
    /// Shared across scenes. While info is null, gameplay falls back to its own defaults.
    /// </summary>
    public static SongsListDataBehaviour.SongInfo info;
    public static int difficulty = 0;
}
