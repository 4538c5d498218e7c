// Stand-in for Unity's Texture, Texture2D, Sprite and TextAsset: images keep their size (read from the PNG or
// JPEG header) and bytes; a text asset keeps its bytes and text.
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal byte[] imageBytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // A texture from a PNG or JPEG file's bytes; its size comes from the header (2x2 when unreadable).
        internal static Texture2D FromImage(string name, byte[] bytes)
        {
            int w, h;
            if (!ImageSize(bytes, out w, out h)) { w = 2; h = 2; }
            // Unity's LoadImage decodes the pixels; here none are decoded, so the texture holds
            // only its size and the raw bytes.
            return new Texture2D(w, h) { name = name, imageBytes = bytes };
        }

        static bool ImageSize(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return true;
            }
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return false;
            int pos = 2;
            while (pos + 9 < b.Length)
            {
                if (b[pos] != 0xFF) { pos++; continue; }
                int marker = b[pos + 1];
                int length = b[pos + 2] << 8 | b[pos + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = b[pos + 5] << 8 | b[pos + 6];
                    w = b[pos + 7] << 8 | b[pos + 8];
                    return true;
                }
                pos += marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) ? 2 : 2 + length;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public byte[] bytes { get { return data; } }

        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }

        public override string ToString() { return text; }
    }
}
