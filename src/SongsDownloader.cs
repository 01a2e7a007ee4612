/*
 * Provides a song's audio clip and sequence asset by ID through a callback, keeping up to five
 * recently used songs in a list cache ordered from least to most recent. A cache hit moves the
 * song to the end and answers at once. A miss loads both assets from Resources, caches the result
 * and evicts the oldest entry when the list exceeds five. The path helpers only build strings from
 * the ID.
 */
using UnityEngine;
using Utils;
using System;
using System.Collections.Generic;

public class SongsDownloader : Singleton<SongsDownloader>
{
	public class DownloadedSong
	{
		public string songId;
		public AudioClip clip;
		public MidiFakeSequencer.SequenceAsset asset;
	}

	public delegate void OnSongReady(DownloadedSong song);
	const int SONGS_CACHE_SIZE = 5;

	public bool localMode;
	List<DownloadedSong> cache = new List<DownloadedSong>(6);

    public static string GetPathToMidiForSong(string songId)
    {
        return "Assets/Songs/" + songId + "/" + songId + ".mid";
    }

    public static string GetPathToAssetForSong(string songId)
    {
        return "Assets/Songs/" + songId + "/" + songId + ".asset";
    }

    public static string GetAbsolutePathToBundlesDirectoryForSong(string songId)
    {
        // Strips the trailing /Assets from the data path and appends a bongo folder, so
        // /proj/Assets becomes /proj/bongo/; the song ID is not used.
        int index = Application.dataPath.LastIndexOf("Assets") - 1;
        return Application.dataPath.Remove(index) + "/bongo/";
    }

	public void GetOrDownloadSong(string songId, WWWAsynchronousAssetDownloader.OnBundleDownloadProgressUpdate onProgressUpdate, OnSongReady onSongReady)
	{
		DownloadedSong song = cache.Find(foundSong => { return foundSong.songId == songId; });

		if (song!=null)
		{
			TransferSongToFrontOfCache(song);
			// On a hit, onSongReady runs synchronously before this method returns. Neither path
			// calls onProgressUpdate.
			onSongReady(song);
		}
		else
		{
			Log.Info("...it wasn't in cache, so let's connect to the internet.");
			DownloadSong(songId, onProgressUpdate, newSong =>
		    {
				CacheNewSong(newSong);
				onSongReady(newSong);
			});
		}
	}

	string GetBundlesURL()
	{
		string url = Application.absoluteURL;

		if (string.IsNullOrEmpty(url))
			return "https://bundles.example/songs/";
		else
			return url.Remove(url.LastIndexOf("/")+1);
	}

	void DownloadSong(string songId, WWWAsynchronousAssetDownloader.OnBundleDownloadProgressUpdate onProgressUpdate, OnSongReady onSongCreated)
	{
        AudioClip clip = Resources.Load<AudioClip>("hackymp3/" + songId);
        MidiFakeSequencer.SequenceAsset asset = Resources.Load<MidiFakeSequencer.SequenceAsset>("hackyassets/" + songId);

        // A missing clip or sequence asset logs an error and returns without calling
        // onSongCreated.
        if (clip == null)
        {
            Log.Error("There was no mp3 clip in bundle!");
            return;
        }

        if (asset == null)
        {
            Log.Error("There was no sequenceAsset in bundle!");
            return;
        }

        DownloadedSong song = new DownloadedSong();
        song.songId = songId;
        song.clip = clip;
        song.asset = asset;

        onSongCreated(song);
    }
    
    void TransferSongToFrontOfCache(DownloadedSong song)
    {
        cache.Remove(song);
        cache.Add(song);
    }

	void CacheNewSong(DownloadedSong song)
	{
		cache.Add(song);

        if (cache.Count > SONGS_CACHE_SIZE)
            cache.RemoveAt(0);
	}
}
