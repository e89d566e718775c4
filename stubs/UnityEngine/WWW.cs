// Stand-in for UnityEngine.WWW and AssetBundle: file:// URLs read the file; http://127.0.0.1 and http://localhost
// are fetched in the background and complete on the main thread; anything else ends with `error` set.
// Use with `yield return www` (keepWaiting until done).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

        /// <summary>Lets the downloaded bytes and the bundle made of them go.</summary>
        public void Dispose()
        {
            bytes = new byte[0];
            bundle = null;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>The bundle's main object, or null when the bytes could not be read as a bundle.</summary>
        public Object mainAsset { get; private set; }

        AssetBundle(Object mainAsset) { this.mainAsset = mainAsset; }

        /// <summary>Lets the bundle go; with unloadAllLoadedObjects its main object is destroyed as well.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset != null) Destroy(mainAsset);
            mainAsset = null;
        }

        /// <summary>
        /// Makes a bundle from downloaded bytes in the game server's format: UTF-8 JSON of one GameObject tree,
        /// {"name", "active", "components":[{"type", "fields"}], "children":[…]}. The tree is built as an asset:
        /// its root is inactive and in no scene, so nothing in it wakes or updates.
        /// </summary>
        internal static AssetBundle FromBytes(byte[] bytes)
        {
            JObject root;
            try { root = JObject.Parse(Encoding.UTF8.GetString(bytes ?? new byte[0])); }
            catch (JsonException e)
            {
                Debug.LogWarning("AssetBundle: the data is not a bundle (" + e.Message + ")");
                return new AssetBundle(null);
            }
            Engine.Suspend();
            try
            {
                GameObject main = Build(root, null);
                return new AssetBundle(main) { name = main.name };
            }
            finally { Engine.Resume(); }
        }

        static GameObject Build(JObject node, Transform parent)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject");
            if (parent == null)
            {
                go.owner = new SceneManagement.Scene();
                go.selfActive = false;
            }
            else
            {
                go.selfActive = (bool?)node["active"] ?? true;
                go.transform.SetParent(parent, false);
            }
            JsonSerializer serializer = JsonSerializer.Create(JsonUtility.Settings);
            foreach (JObject entry in (node["components"] as JArray ?? new JArray()).OfType<JObject>())
            {
                string typeName = (string)entry["type"];
                Type type = ComponentType(typeName);
                if (type == null)
                {
                    Debug.LogWarning("AssetBundle: the referenced script " + typeName + " on " + go.name + " is missing");
                    continue;
                }
                Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                if (!(entry["fields"] is JObject fields)) continue;
                try
                {
                    using (JsonReader reader = fields.CreateReader()) serializer.Populate(reader, c);
                }
                catch (JsonException e) { Debug.LogWarning("AssetBundle: the fields of " + typeName + " on " + go.name + " could not be read (" + e.Message + ")"); }
            }
            foreach (JObject child in (node["children"] as JArray ?? new JArray()).OfType<JObject>()) Build(child, go.transform);
            return go;
        }

        static readonly System.Collections.Generic.Dictionary<string, Type> componentTypes = new System.Collections.Generic.Dictionary<string, Type>();

        // A component class by its full or short name, among the loaded assemblies.
        static Type ComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (componentTypes.TryGetValue(name, out Type known)) return known;
            Type shortMatch = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                {
                    if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    if (t.FullName == name) return componentTypes[name] = t;
                    if (shortMatch == null && t.Name == name) shortMatch = t;
                }
            }
            if (shortMatch != null) componentTypes[name] = shortMatch;
            return shortMatch;
        }
    }
}
