// Stand-in for UnityEngine.Resources and TextAsset: Load<TextAsset>(p) reads Resources/p.* beside
// the program (or under RESOURCES_PATH), and gives null when there is no such file, as Unity does.
// Prefabs are not written: loading one gives the asset its registered builder makes (see
// Engine.RegisterPrefab), else a blank GameObject asset (the same one per path); sprites, audio
// clips, fonts and textures are blank objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? string.Empty); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>The Resources folder; RESOURCES_PATH overrides the one beside the program.</summary>
        public static string RootPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("RESOURCES_PATH");
                return string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "Resources") : env;
            }
        }

        /// <summary>The file Resources/path.* (any extension), or null.</summary>
        public static string FindFile(string path)
        {
            string full = Path.Combine(RootPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) { return null; }
            string file = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f).FirstOrDefault();
        }

        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        internal static void ClearCache() { _prefabs.Clear(); }

        /// <summary>A text asset when Resources/path.* exists, else the prefab of the path.</summary>
        public static Object Load(string path)
        {
            return FindFile(path) != null ? Load<TextAsset>(path) : Load<GameObject>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file == null) { return null; }
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) } as T;
            }
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject))
            {
                GameObject prefab;
                if (!_prefabs.TryGetValue(path, out prefab) || prefab == null)
                {
                    prefab = Engine.BuildPrefab(path);
                    if (prefab == null)
                    {
                        prefab = new GameObject(name);
                        prefab._is_asset = true;
                        prefab._blank = true;
                        Engine.RemoveRoot(prefab);
                    }
                    _prefabs[path] = prefab;
                }
                return prefab as T;
            }
            if (typeof(T).IsAbstract || typeof(Component).IsAssignableFrom(typeof(T))) { return null; }
            var asset = (T)Activator.CreateInstance(typeof(T));
            asset.name = name;
            return asset;
        }
    }
}
