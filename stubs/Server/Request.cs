// Stand-in backend (not the real one): one HTTP request read into its path and fields, from the query and the
// form body (url-encoded, or multipart with files), whichever the app sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using WebSocketSharp.Net;

namespace Server
{
    public class Request
    {
        public string Method;
        public string Path;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public Request(HttpListenerRequest r)
        {
            Method = r.HttpMethod;
            Path = r.Url.AbsolutePath.TrimStart('/');
            ParseQuery(r.Url.Query.TrimStart('?'));

            if (!r.HasEntityBody)
            {
                return;
            }
            MemoryStream body = new MemoryStream();
            r.InputStream.CopyTo(body);
            string type = r.ContentType ?? string.Empty;
            Match boundary = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
            if (type.StartsWith("multipart/form-data") && boundary.Success)
            {
                ParseMultipart(body.ToArray(), boundary.Groups[1].Value);
            }
            else
            {
                ParseQuery(Encoding.UTF8.GetString(body.ToArray()));
            }
        }

        public string this[string key]
        {
            get
            {
                string value;
                return Fields.TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        void ParseQuery(string text)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                Fields[Unescape(key)] = Unescape(value);
            }
        }

        static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        // Each part is "--boundary\r\nheaders\r\n\r\ncontent\r\n"; Latin-1 keeps every byte as one char.
        void ParseMultipart(byte[] body, string boundary)
        {
            Encoding latin = Encoding.GetEncoding(28591);
            string text = latin.GetString(body);
            foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0)
                {
                    continue;
                }
                string head = part.Substring(0, headEnd);
                string content = part.Substring(headEnd + 4);
                if (content.EndsWith("\r\n"))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                Match name = Regex.Match(head, "\\bname=\"([^\"]*)\"");
                Match file = Regex.Match(head, "\\bfilename=\"([^\"]*)\"");
                if (!name.Success)
                {
                    continue;
                }
                if (file.Success)
                {
                    Fields[name.Groups[1].Value] = file.Groups[1].Value;
                    Files[name.Groups[1].Value] = latin.GetBytes(content);
                }
                else
                {
                    Fields[name.Groups[1].Value] = Encoding.UTF8.GetString(latin.GetBytes(content));
                }
            }
        }
    }
}
