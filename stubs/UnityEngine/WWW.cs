// Stand-in for Unity's WWW and WWWForm: real HTTP (HttpWebRequest on a thread) and file:// reads (at once).
// LoadFromCacheOrDownload keeps each bundle's bytes under persistentDataPath/Cache by name and hash.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly object gate = new object();
        static int inFlight;

        readonly string cacheFile;
        volatile bool done;
        float received;
        byte[] data;
        string failure;
        Texture2D tex;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form, null) { }

        WWW(string url, WWWForm form, string cacheFile)
        {
            this.url = url;
            this.cacheFile = cacheFile;
            if (cacheFile != null && File.Exists(cacheFile)) Finish(File.ReadAllBytes(cacheFile), null);
            else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile();
            else
            {
                lock (gate) inFlight++;
                var thread = new Thread(() => Download(form)) { IsBackground = true };
                thread.Start();
            }
        }

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        public float progress { get { return done ? 1f : received; } }

        public string error { get { return done ? failure : null; } }

        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

        public string text { get { return done && data != null ? new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') : ""; } }

        public Texture2D texture
        {
            get
            {
                if (tex == null) tex = Texture2D.FromImage(Path.GetFileNameWithoutExtension(url.Split('?')[0]), bytes);
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && failure == null) bundle = AssetBundle.FromBytes(Path.GetFileName(url), data);
                return bundle;
            }
        }

        public override bool keepWaiting { get { return !done; } }

        // Nothing native is held here to release.
        public void Dispose() { }

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.*".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { return LoadFromCacheOrDownload(url, hash, 0); }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
        {
            string name = Path.GetFileName(url.Split('?')[0]);
            string dir = Path.Combine(Application.persistentDataPath, "Cache");
            return new WWW(url, null, Path.Combine(dir, name + "_" + hash));
        }

        void ReadFile()
        {
            string path = url.Substring("file://".Length);
            while (path.StartsWith("//")) path = path.Substring(1);
            try { Finish(File.ReadAllBytes(path), null); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Finish(null, "Couldn't open file " + path);
            }
        }

        void Download(WWWForm form)
        {
            byte[] body = null;
            string err = null;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                if (form != null)
                {
                    request.Method = "POST";
                    byte[] payload = form.data;
                    request.ContentType = form.headers["Content-Type"];
                    request.ContentLength = payload.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(payload, 0, payload.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                    body = ReadBody(response);
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    err = (int)response.StatusCode + " " + response.StatusDescription;
                    using (response) body = ReadBody(response);
                }
                else err = e.Message;
            }
            catch (Exception e)
            {
                err = e.Message;
            }
            Finish(body, err);
            lock (gate)
            {
                inFlight--;
                Monitor.PulseAll(gate);
            }
        }

        byte[] ReadBody(HttpWebResponse response)
        {
            long length = response.ContentLength;
            using (Stream s = response.GetResponseStream())
            using (var m = new MemoryStream())
            {
                var buffer = new byte[16384];
                int n;
                while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    m.Write(buffer, 0, n);
                    if (length > 0) received = Math.Min(0.99f, (float)m.Length / length);
                }
                return m.ToArray();
            }
        }

        void Finish(byte[] body, string err)
        {
            data = body;
            failure = err;
            if (err == null && cacheFile != null && !File.Exists(cacheFile))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
                File.WriteAllBytes(cacheFile, body);
            }
            done = true;
        }

        // Used by Engine.Frame: while requests are in flight, a frame lasts up to its step in real time, so that
        // game time keeps pace with the network.
        internal static void WaitInFlight(float seconds)
        {
            lock (gate)
                if (inFlight > 0) Monitor.Wait(gate, TimeSpan.FromSeconds(seconds));
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                string type = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
                return new Dictionary<string, string> { { "Content-Type", type } };
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    var parts = new List<string>();
                    foreach (var f in fields) parts.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
                    return Encoding.UTF8.GetBytes(string.Join("&", parts));
                }
                var m = new MemoryStream();
                Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); };
                foreach (var f in fields)
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    m.Write(f.Item2, 0, f.Item2.Length);
                    write("\r\n");
                }
                write("--" + boundary + "--\r\n");
                return m.ToArray();
            }
        }
    }
}
