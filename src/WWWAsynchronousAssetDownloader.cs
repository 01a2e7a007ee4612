/*
 * Downloads asset bundles in a coroutine on a singleton that persists across scene loads,
 * reporting progress and handing the bundle to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class WWWAsynchronousAssetDownloader : MonoBehaviourSingleton<WWWAsynchronousAssetDownloader>
{
    public delegate void OnBundleDownloadProgressUpdate(float percent);

    public delegate void OnBundleDownloaded(AssetBundle bundle);

    private void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    public void Download(string url, OnBundleDownloaded onBundleDownloaded,
        OnBundleDownloadProgressUpdate onBundleDownloadProgressUpdate) {
        // Both callbacks are invoked directly and must be non-null.
        StartCoroutine(DownloadBundle(url, onBundleDownloaded, onBundleDownloadProgressUpdate));
    }

    private IEnumerator DownloadBundle(string url, OnBundleDownloaded onBundleDownloaded,
        OnBundleDownloadProgressUpdate onBundleDownloadProgressUpdate) {
        using (WWW www = new WWW(url)) {
            onBundleDownloadProgressUpdate(0);
            // Progress is reported as 0 first, then once per frame until done; no call is made
            // once isDone is true.
            while (!www.isDone) {
                onBundleDownloadProgressUpdate(www.progress);
                yield return null;
            }

            // On error the coroutine logs and throws, which ends it without calling
            // onBundleDownloaded.
            if (www.error != null) {
                Log.Error("WWW with url " + url + " has an error:" + www.error);
                throw new Exception(www.error);
            }

            AssetBundle bundle = www.assetBundle;
            onBundleDownloaded(bundle);
            // Unload(false) frees the bundle but keeps objects already loaded from it, so the
            // callback must load what it needs before returning.
            bundle.Unload(false);
        }
    }
}
