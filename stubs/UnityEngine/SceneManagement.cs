// Stand-in for UnityEngine.SceneManagement: a scene is a builder (the game's own code in src/Scenes/)
// registered under its name; loading runs the builder as Unity would deserialize the scene, then wakes its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects()
        {
            SceneData d = data;
            return Engine.AllObjects().Where(g => g.transform.parent == null && g.owner.data == d).ToArray();
        }
    }

    internal class SceneData
    {
        public string name;
        public bool loaded;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static SceneData active;
        internal static Scene? building;

        /// <summary>Registers the code that builds the scene of this name (what the scene file held).</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        internal static void Reset()
        {
            loaded.Clear();
            active = new SceneData { name = "", loaded = true };
            loaded.Add(active);
            building = null;
        }

        public static Scene GetActiveScene() { return new Scene { data = active }; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            return new Scene { data = loaded.FirstOrDefault(s => s.name == name) };
        }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        /// <summary>
        /// Builds the scene at once, inside this call, while Unity finishes LoadScene in the next
        /// frame, so here the old scene's objects are already gone on the caller's next line.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode) { Build(name, mode); }

        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            var op = new AsyncOperation();
            Action step = null;
            step = () =>
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
                if (!op.allowSceneActivation) return;
                Engine.FrameHooks -= step;
                Build(name, mode);
                op.progress = 1f;
                op.isDone = true;
            };
            Engine.FrameHooks += step;
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            SceneData d = loaded.FirstOrDefault(s => s.name == name);
            var op = new AsyncOperation();
            if (d == null) return null;
            // Unloads at once, even the only loaded scene, and returns an operation already done;
            // Unity unloads over later frames and refuses to unload the last loaded scene.
            Unload(d);
            op.progress = 1f;
            op.isDone = true;
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        static void Unload(SceneData d)
        {
            foreach (GameObject go in new Scene { data = d }.GetRootGameObjects())
                if (!go.keepOnLoad) Engine.DestroyNow(go);
            d.loaded = false;
            loaded.Remove(d);
            if (active == d) active = loaded.FirstOrDefault();
        }

        static void Build(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            if (mode == LoadSceneMode.Single)
            {
                var keep = new SceneData { name = "DontDestroyOnLoad", loaded = true };
                foreach (GameObject go in Engine.AllObjects().Where(g => g.transform.parent == null && g.keepOnLoad)) go.owner = new Scene { data = keep };
                foreach (SceneData d in loaded.ToList()) Unload(d);
                loaded.Add(keep);
            }
            var data = new SceneData { name = name, loaded = true };
            loaded.Add(data);
            if (mode == LoadSceneMode.Single) active = data;
            building = new Scene { data = data };
            Engine.Suspend();
            try { build(); }
            finally
            {
                building = null;
                Engine.Resume();
            }
        }
    }
}
