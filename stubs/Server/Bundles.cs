// Stand-in backend (not the real one): the asset bundles, in the stand-in engine's format (a bundle is a zip whose
// entries are its assets). Each folder under the content folder whose name ends in ".unity3d" is one bundle, named
// by its path there (e.g. car01/vr/color/color.unity3d), and its files are the assets. The same content is served
// for each platform (GET, under GlobalControl.UrlAll = bundles/):
//   bundles/PLATFORM/PLATFORM  the manifest bundle: entry "AssetBundleManifest" with a "NAME<TAB>HASH" line per bundle
//   bundles/PLATFORM/NAME      that bundle's folder zipped
// HASH is the MD5 of the bundle's file names and contents, read on each request, so a changed file gives a new hash.
// A car bundle is a folder named CAR/CAR.bytes (e.g. car01/car01.bytes, holding the car prefab): it is not in the
// manifest, and is served zipped and XOR'd with the app's bundle key, as LoadSourceTool_ByAB_AR decrypts it.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    public class Bundles
    {
        static readonly string[] Platforms = { "Android", "iOS" };
        readonly string contentDir;

        public Bundles(string contentDir)
        {
            this.contentDir = Path.GetFullPath(contentDir);
        }

        // The bytes served for a path, or null when it names no bundle.
        public byte[] Answer(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 3);
            if (parts.Length < 3 || parts[0] != "bundles" || !Platforms.Contains(parts[1]))
            {
                return null;
            }
            if (parts[2] == parts[1])
            {
                return Manifest();
            }
            string dir = Path.GetFullPath(Path.Combine(contentDir, parts[2]));
            if (!(parts[2].EndsWith(".unity3d") || parts[2].EndsWith(".bytes")) || !dir.StartsWith(contentDir + Path.DirectorySeparatorChar) || !Directory.Exists(dir))
            {
                return null;
            }
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (string file in Assets(dir))
                {
                    using (Stream s = archive.CreateEntry(Relative(dir, file)).Open())
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        s.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            return parts[2].EndsWith(".bytes") ? Xor(zip.ToArray()) : zip.ToArray();
        }

        static byte[] Xor(byte[] data)
        {
            const string key = "YOUR_BUNDLE_KEY";
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= (byte)key[i % key.Length];
            }
            return data;
        }

        byte[] Manifest()
        {
            StringBuilder lines = new StringBuilder();
            if (Directory.Exists(contentDir))
            {
                foreach (string dir in Directory.GetDirectories(contentDir, "*.unity3d", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal))
                {
                    lines.Append(Relative(contentDir, dir)).Append('\t').Append(Hash(dir)).Append('\n');
                }
            }
            MemoryStream zip = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            using (StreamWriter w = new StreamWriter(archive.CreateEntry("AssetBundleManifest").Open(), new UTF8Encoding(false)))
            {
                w.Write(lines.ToString());
            }
            return zip.ToArray();
        }

        static string[] Assets(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        static string Relative(string dir, string path)
        {
            return path.Substring(dir.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
        }

        static string Hash(string dir)
        {
            using (MD5 md5 = MD5.Create())
            {
                foreach (string file in Assets(dir))
                {
                    byte[] name = Encoding.UTF8.GetBytes(Relative(dir, file) + "\n");
                    byte[] bytes = File.ReadAllBytes(file);
                    md5.TransformBlock(name, 0, name.Length, null, 0);
                    md5.TransformBlock(bytes, 0, bytes.Length, null, 0);
                }
                md5.TransformFinalBlock(new byte[0], 0, 0);
                return BitConverter.ToString(md5.Hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
