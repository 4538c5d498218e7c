// Stand-in for Unity's AssetBundle: a bundle is a zip; each entry is an asset (text -> TextAsset, .png/.jpg ->
// Texture2D, .wav -> AudioClip, .bytes and others -> TextAsset with its bytes, .prefab -> a blank GameObject of
// that name, .unity -> a scene). The entry "AssetBundleManifest" holds "name<TAB>hash" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        const string ManifestEntry = "AssetBundleManifest";
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        AssetBundle() { }

        // A bundle from a zip's bytes; null when they are no zip.
        internal static AssetBundle FromBytes(string name, byte[] data)
        {
            if (data == null) return null;
            try
            {
                var bundle = new AssetBundle { name = name };
                using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (var s = e.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            bundle.entries[e.FullName] = m.ToArray();
                        }
                    }
                return bundle;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "'.");
                return null;
            }
        }

        /// <summary>
        /// The bundle is read synchronously, so the returned request already holds it, unlike
        /// Unity, which loads in the background and sets assetBundle only once the operation is
        /// done.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = FromBytes("", binary) };
        }

        static Type TypeOf(string entry)
        {
            return entry == ManifestEntry ? typeof(AssetBundleManifest) : Resources.AssetType(entry);
        }

        static bool Named(string entry, string name)
        {
            var ic = StringComparison.OrdinalIgnoreCase;
            return string.Equals(entry, name, ic) || string.Equals(Path.GetFileName(entry), name, ic)
                || string.Equals(Path.GetFileNameWithoutExtension(entry), name, ic);
        }

        Object Load(string entry)
        {
            Object asset;
            if (loaded.TryGetValue(entry, out asset) && asset != null) return asset;
            asset = entry == ManifestEntry
                ? AssetBundleManifest.Parse(Encoding.UTF8.GetString(entries[entry]))
                : Resources.FromBytes(entry, entries[entry]);
            return loaded[entry] = asset;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string entry = entries.Keys.FirstOrDefault(e => Named(e, name) && type.IsAssignableFrom(TypeOf(e)));
            return entry == null ? null : Load(entry);
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return entries.Keys.Where(e => typeof(T).IsAssignableFrom(TypeOf(e))).Select(Load).OfType<T>().ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return entries.Keys.Where(e => TypeOf(e) != typeof(SceneManagement.Scene)).Select(e => e.ToLowerInvariant()).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object asset in loaded.Values) Engine.DestroyNow(asset);
            loaded.Clear();
            destroyed = true;
        }
    }

    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();

        AssetBundleManifest() { }

        internal static AssetBundleManifest Parse(string text)
        {
            var manifest = new AssetBundleManifest { name = "AssetBundleManifest" };
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Trim('\r').Split('\t');
                if (parts.Length >= 2 && parts[0].Length > 0) manifest.hashes[parts[0]] = Hash128.Parse(parts[1].Trim());
            }
            return manifest;
        }

        public string[] GetAllAssetBundles() { return hashes.Keys.ToArray(); }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 hash;
            return hashes.TryGetValue(assetBundleName, out hash) ? hash : new Hash128();
        }
    }

    public struct Hash128
    {
        readonly uint u0, u1, u2, u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }

        public static Hash128 Parse(string hashString)
        {
            string h = (hashString ?? "").PadRight(32, '0').Substring(0, 32);
            var u = new uint[4];
            for (int i = 0; i < 4; i++)
                if (!uint.TryParse(h.Substring(i * 8, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out u[i])) u[i] = 0;
            return new Hash128(u[0], u[1], u[2], u[3]);
        }

        public override string ToString() { return string.Format("{0:x8}{1:x8}{2:x8}{3:x8}", u0, u1, u2, u3); }

        public static bool operator ==(Hash128 a, Hash128 b) { return a.u0 == b.u0 && a.u1 == b.u1 && a.u2 == b.u2 && a.u3 == b.u3; }
        public static bool operator !=(Hash128 a, Hash128 b) { return !(a == b); }

        public override bool Equals(object o) { return o is Hash128 h && this == h; }
        public override int GetHashCode() { return (int)(u0 ^ u1 ^ u2 ^ u3); }
    }
}
