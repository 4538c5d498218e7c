// Stand-in for Unity's Resources: assets are files under <data folder>/Resources, found by their path without
// extension. Text becomes a TextAsset, images a Texture2D (or Sprite), sound an AudioClip, .prefab a blank
// GameObject of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(file) == name && Fits(file, type)) return LoadFile(file, type);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Fits(f, typeof(T))).Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Only the load cache is dropped here, so a later Load reads the file again and gives
            // a new object, even for an asset still in use. Unity keeps returning the same loaded
            // asset while it is referenced.
            loaded.Clear();
            return new AsyncOperation();
        }

        static bool Fits(string file, Type type)
        {
            if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) return false;
            Type t = AssetType(file);
            return type.IsAssignableFrom(t) || (type == typeof(Sprite) && t == typeof(Texture2D));
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + (type == typeof(Sprite) ? "sprite" : "");
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
            asset = FromBytes(file, File.ReadAllBytes(file));
            if (type == typeof(Sprite) && asset is Texture2D tex)
                asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return loaded[key] = asset;
        }

        // The asset type of a file by its extension (also used for the entries of an AssetBundle).
        internal static Type AssetType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
                case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
                case ".prefab": return typeof(GameObject);
                case ".unity": return typeof(SceneManagement.Scene);
                default: return typeof(TextAsset);
            }
        }

        internal static Object FromBytes(string file, byte[] bytes)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Type t = AssetType(file);
            if (t == typeof(Texture2D)) return Texture2D.FromImage(name, bytes);
            if (t == typeof(AudioClip)) return AudioClip.FromWav(name, bytes);
            if (t == typeof(GameObject)) return Engine.CreateAsset(name);
            if (t == typeof(TextAsset)) return new TextAsset(name, bytes);
            return null;
        }
    }
}
