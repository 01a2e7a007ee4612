// Stand-in for the Unity engine, which is not rebuilt: WWW fetches http(s) addresses with
// HttpClient and file:// addresses from disk in the background; textures decode with StbImageSharp.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Task<byte[]> download;
        private float received;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            download = Task.Run(Fetch);
        }

        private async Task<byte[]> Fetch()
        {
            if (url.StartsWith("file://"))
                return File.ReadAllBytes(new Uri(url).LocalPath);

            using (HttpResponseMessage response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                long total = response.Content.Headers.ContentLength ?? 0;
                var memory = new MemoryStream();
                Stream stream = await response.Content.ReadAsStreamAsync();
                var buffer = new byte[4096];
                int count;
                while ((count = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    memory.Write(buffer, 0, count);
                    if (total > 0)
                        received = (float)memory.Length / total;
                }
                return memory.ToArray();
            }
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : received; }
        }

        /// <summary>
        /// Null while loading and on success; the failure's text otherwise.
        /// </summary>
        public string error
        {
            get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
        }

        public byte[] bytes
        {
            get { return download.Result; }
        }

        public Texture2D texture
        {
            get { return Texture2D.Decode(bytes); }
        }

        public AssetBundle assetBundle
        {
            get { return new AssetBundle { bytes = bytes }; }
        }

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
        public byte[] bytes;

        public void Unload(bool unloadAllLoadedObjects)
        {
            bytes = null;
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public class Texture2D : Object
    {
        private Color[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            // mipmapCount stays 1 whatever mipChain says, whereas Unity gives a texture larger
            // than 1×1 created with a mip chain more than one level.
            mipmapCount = 1;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// PNG or JPEG bytes to RGBA pixels.
        /// </summary>
        internal static Texture2D Decode(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            var texture = new Texture2D(image.Width, image.Height, TextureFormat.RGBA32, false);
            for (int i = 0; i < texture.pixels.Length; i++)
                texture.pixels[i] = new Color(image.Data[i * 4] / 255f, image.Data[i * 4 + 1] / 255f, image.Data[i * 4 + 2] / 255f, image.Data[i * 4 + 3] / 255f);
            return texture;
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }
    }
}
