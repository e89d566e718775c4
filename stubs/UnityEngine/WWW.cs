// Stand-in for UnityEngine.WWW and AssetBundle: file:// URLs read the file; http://127.0.0.1 and http://localhost
// are fetched in the background and complete on the main thread; anything else ends with `error` set.
// Use with `yield return www` (keepWaiting until done).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        AssetBundle bundle;

        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>A new texture from the bytes, as Unity's (an 8x8 "?" texture when they are no image).</summary>
        public Texture2D texture { get { return Texture2D.FromImage(bytes); } }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.FromBytes(bytes)); } }

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring("file://".Length));
                while (path.StartsWith("//")) path = path.Substring(1); // "file:///" + an absolute path
                try { Finish(File.ReadAllBytes(path), null); }
                catch (Exception e) { Finish(null, "Couldn't open file " + path + " (" + e.Message + ")"); }
            }
            else if (url.StartsWith("http://127.0.0.1", StringComparison.OrdinalIgnoreCase) || url.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(async () =>
                {
                    byte[] body = null;
                    string err = null;
                    try
                    {
                        using (HttpResponseMessage response = await client.GetAsync(url))
                        {
                            body = await response.Content.ReadAsByteArrayAsync();
                            if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                    catch (Exception e) { err = "Cannot connect to destination host (" + e.Message + ")"; }
                    Engine.Post(() => Finish(body, err));
                });
            }
            else Finish(null, "Cannot connect to destination host " + url);
        }

        void Finish(byte[] data, string err)
        {
            bytes = data ?? new byte[0];
            error = err;
            isDone = true;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>The bundle's main object, or null when the bytes could not be read as a bundle.</summary>
        public Object mainAsset { get; private set; }

        AssetBundle(Object mainAsset) { this.mainAsset = mainAsset; }

        /// <summary>Makes a bundle from downloaded bytes. The server's bundle format is not read yet, so mainAsset is null.</summary>
        internal static AssetBundle FromBytes(byte[] bytes)
        {
            // TODO: read the server's bundle format here and build its main object.
            return new AssetBundle(null);
        }
    }
}
