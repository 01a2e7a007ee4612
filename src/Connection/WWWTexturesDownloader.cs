/*
 * Queues texture downloads and polls them every frame from Update, handing each finished texture
 * to its caller as a fresh copy. Download only records a WWW request together with its callback.
 * Update removes each query once it is done, logging errors instead of calling back.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Connection
{
    public class WWWTexturesDownloader : MonoBehaviourSingleton<WWWTexturesDownloader>
    {
        public delegate void OnTextureDownloaded(Texture2D texture);

        private struct Query
        {
            public WWW www;
            public int width;
            public int height;
            public OnTextureDownloaded onTextureDownloaded;
        }

        private List<Query> queries = new List<Query>();

        public void Download(string url, int width, int height, OnTextureDownloaded onTextureDownloaded)
        {
            queries.Add(new Query()
            {
                www = new WWW(url),
                width = width,
                height = height,
                onTextureDownloaded = onTextureDownloaded
            });
        }

        private void Update()
        {
            // The index advances only when nothing is removed, because RemoveAt shifts later
            // queries down; with [A, B] and A done, B moves to index 0 and is checked next.
            for(int i = 0; i < queries.Count; )
            {
                var query = queries[i];
                if(query.www.isDone)
                {
                    if(query.www.error != null)
                    {
                        Log.Warning("There was problem while loading texturefrom " + query.www.url + ": " + query.www.error);
                    }
                    else
                    {
                        var texture = query.www.texture;
                        try
                        {
                            // The copy keeps the source's width, height and format, and the
                            // callback receives it rather than the downloaded texture, which is
                            // destroyed afterwards.
                            Texture2D resizedTexture = new Texture2D(texture.width, texture.height, texture.format, texture.mipmapCount > 0);
                            resizedTexture.SetPixels(texture.GetPixels());
                            resizedTexture.Apply();
                            
                            query.onTextureDownloaded.Invoke(resizedTexture);
                        }
                        catch (System.Security.SecurityException e)
                        {
                            // A security exception from reading the pixels is logged and the
                            // callback is skipped.
                            Log.Info(e.ToString());
                        }
                        Destroy(texture);
                    }
                    
                    query.www.Dispose();
                    queries.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }
}
