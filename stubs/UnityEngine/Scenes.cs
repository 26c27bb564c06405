// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement) and Resources: the host
// registers each scene with the code that builds its objects, and the prefabs Resources.Load answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName) { Load(scenes.FindIndex(s => s.name == sceneName), sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex, sceneBuildIndex.ToString()); }

        internal static bool Exists(int index) { return index >= 0 && index < scenes.Count; }
        internal static bool Exists(string name) { return scenes.Any(s => s.name == name); }

        static void Load(int index, string what)
        {
            if (!Exists(index)) { Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings"); return; }
            // Inside a frame the load waits for the end of that frame, and outside one it runs at
            // once. This differs from Unity, where a LoadScene call never completes before the
            // next frame.
            if (World.inFrame) World.pendingScene = scenes[index].name;
            else LoadNow(scenes[index].name);
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, then builds and wakes the scene.</summary>
        internal static void LoadNow(string sceneName)
        {
            int index = scenes.FindIndex(s => s.name == sceneName);
            foreach (GameObject go in World.gameObjects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.isPrefabRoot) World.DestroyNow(go);
            active = new Scene { name = sceneName, buildIndex = index };
            World.Build(scenes[index].build);
            World.FlushDestroy();
        }

        internal static void Reset() { scenes.Clear(); active = new Scene { name = "", buildIndex = -1 }; }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>A prefab or asset the host registered under the path, else a text file the game ships
        /// under src/Resources (built into the assembly), else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var assembly = typeof(Resources).Assembly;
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => Path.ChangeExtension(n, null) == "Resources/" + path);
            if (resource == null) return null;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
                return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileName(path) };
        }
        /// <summary>
        /// Does nothing and returns void in this stub, unlike Unity, which unloads assets that
        /// nothing references and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
