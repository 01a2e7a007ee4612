/*
 * Holds song metadata from the SongsList prefab and lists a category's songs by unlock
 * requirement, then by name. Each SongInfo loads its audio clip and its sequence asset from the
 * same Resources path, Songs/<identifier>/<identifier>, with the requested type choosing the
 * asset. It throws when either asset is missing.
 */
using MidiFakeSequencer;
using System;
using UnityEngine;
using UnityEngine.Events;
using Utils;

public class SongsListDataBehaviour : DataBehaviour<SongsListDataBehaviour>
{
    [Serializable]
    public class SongInfo {
        public string identifier = "clip, asset and database name in one";

        public SongCategory category;

        [TextArea]
        public string name = "Artist:\n Song Name";
        public string lockedName = "Arti...";
        public float duration = 1;
        public int songsToUnlock;

        public Color baseRingColor = Color.black;
        public Color baseBackgroundColor = Color.gray;
        public float ringAnimationDuration = 1.2f;

        public AudioClip LoadClip()
        {
            string path = "Songs/" + this.identifier + "/" + this.identifier;
            AudioClip clip = Resources.Load<AudioClip>(path);
            if (clip == null) throw new Exception("Couldn't find asset at path " + path + "!");
            return clip;
        }

        public SequenceAsset LoadSongAsset()
        {
            string path = "Songs/" + this.identifier + "/" + this.identifier;
            SequenceAsset asset = Resources.Load<SequenceAsset>(path);
            if (asset == null) throw new Exception("Couldn't find asset at path " + path + "!");

            return asset;
        }
    }

    /// <summary>
    /// Serialized data from the prefab replaces this two-slot default.
    /// </summary>
    public SongInfo[] songs = new SongInfo[2];

    public static SongsListDataBehaviour LoadInstance() {
        return LoadInstance("SongsList");
    }

    public SongInfo[] GetSortedSongsForCategory(SongCategory category) {
        // Returns an empty array when no song matches.
        SongInfo[] result = Array.FindAll(songs, (SongInfo info) => info.category == category);

        // Sorts by ascending songsToUnlock, with ties ordered by name using string.CompareTo.
        // Example: songsToUnlock 0 sorts before 3, and two songs at 0 sort by name.
        Array.Sort(result, (SongInfo a, SongInfo b) => {
            if (a.songsToUnlock != b.songsToUnlock) {
                return a.songsToUnlock - b.songsToUnlock;
            }

            return a.name.CompareTo(b.name);
        });

        Log.Info("Found " + result.Length + " songs for given category.");
        return result;
    }
}
