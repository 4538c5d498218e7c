// Stand-in for Unity's Material and Shader: a material's colours, textures and texture offsets are
// kept by property name; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Renderer owner;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureOffset
        {
            get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
            set { offsets["_MainTex"] = value; }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }

        public Texture GetTexture(string name)
        {
            Texture t;
            return textures.TryGetValue(name, out t) ? t : null;
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            shader = source.shader;
            Copy(source.colors, colors);
            Copy(source.textures, textures);
            Copy(source.offsets, offsets);
        }

        static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
        {
            to.Clear();
            foreach (var kv in from) to[kv.Key] = kv.Value;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly List<string> propertyNames = new List<string>();

        Shader(string name) { this.name = name; }

        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name creates a new shader in this stub, while Unity's Shader.Find returns
            // null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader(name);
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id = propertyNames.IndexOf(name);
            if (id < 0) { id = propertyNames.Count; propertyNames.Add(name); }
            return id;
        }

        internal static string IDToName(int id) { return propertyNames[id]; }
    }
}
