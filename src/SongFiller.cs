/*
 * Writes a song's title, status and duration into the Title, Status and Duration children of a
 * list entry. It handles an unlocked song, or a locked one that shows its locked name and how many
 * songs remain to unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SongFiller
{
    public static void FillUnlocked(Transform songTransform, SongsListDataBehaviour.SongInfo songInfo)
    {
        // Line breaks in the stored name are replaced with spaces.
        string name = songInfo.name.Replace("\n", " ");
        string state = "not played";
        // Minutes are floored and seconds are rounded and zero-padded, so 125.6 s gives 2:06 min.
        string duration = Mathf.Floor(songInfo.duration / 60) + ":" + Mathf.RoundToInt(songInfo.duration % 60).ToString("00") + " min.";

        songTransform.Find("Title").GetComponentInChildren<Text>().text = name;
        songTransform.Find("Status").GetComponent<Text>().text = "[state: " + state + "]";
        songTransform.Find("Duration").GetComponentInChildren<Text>().text = duration;
    }

    public static void FillLocked(Transform songTransform, SongsListDataBehaviour.SongInfo songInfo)
    {
        int playedSongsCount = 1000;
        int songsToUnlock = songInfo.songsToUnlock - playedSongsCount;

        string name = songInfo.lockedName;
        string state = "[beat " + songsToUnlock + " more songs to unlock]";
        string duration = Mathf.Floor(songInfo.duration / 60) + ":" + Mathf.RoundToInt(songInfo.duration % 60).ToString("00") + " min.";

        songTransform.Find("Title").GetComponentInChildren<Text>().text = name;
        songTransform.Find("Status").GetComponent<Text>().text = "[state: " + state + "]";
        songTransform.Find("Duration").GetComponentInChildren<Text>().text = duration;
    }
}
