// Stand-in for the insurer's server data: seed.json loaded at start plus what clients sent since, held in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace ApiServer
{
    public sealed class ServerState
    {
        public readonly object Lock = new object();
        public JObject Seed;
        /// <summary>Every token issued, with its user; a user's latest token is the one in use.</summary>
        public readonly Dictionary<string, string> TokenOwner = new Dictionary<string, string>();
        public readonly Dictionary<string, string> LatestToken = new Dictionary<string, string>();
        /// <summary>Mails the server "sent" (password reset), newest last.</summary>
        public readonly List<JObject> Outbox = new List<JObject>();
        readonly Dictionary<string, (byte[] Data, string ContentType)> files = new Dictionary<string, (byte[], string)>(StringComparer.OrdinalIgnoreCase);

        public static ServerState Load(string path)
        {
            var s = new ServerState { Seed = JObject.Parse(File.ReadAllText(path)) };
            // Dates in the seed may be written relative to the day the server starts: "@today", "@today+30", "@today-2".
            // Periods likewise: "@month-1" is last month as yyyyMM.
            foreach (var v in s.Seed.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String && ((string)v).StartsWith("@")).ToList())
            {
                var text = (string)v;
                if (text.StartsWith("@today"))
                {
                    var rest = text.Substring(6);
                    v.Value = DateTime.Today.AddDays(rest == "" ? 0 : int.Parse(rest, CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                else if (text.StartsWith("@month"))
                {
                    var rest = text.Substring(6);
                    v.Value = DateTime.Today.AddMonths(rest == "" ? 0 : int.Parse(rest, CultureInfo.InvariantCulture)).ToString("yyyyMM", CultureInfo.InvariantCulture);
                }
            }
            return s;
        }

        public JArray List(string name)
        {
            if (!(Seed[name] is JArray a))
            {
                a = new JArray();
                Seed[name] = a;
            }
            return a;
        }

        public IEnumerable<JObject> Rows(string name) => List(name).OfType<JObject>();

        /// <summary>Rows of a collection that belong to the given agent (field "agent").</summary>
        public IEnumerable<JObject> Mine(string name, string userId) =>
            Rows(name).Where(o => userId != null && (string)o["agent"] == userId);

        public string Setting(string key) => (string)Seed["settings"]?[key];

        public JObject Agent(string userId) =>
            userId == null ? null : Rows("agents").FirstOrDefault(a => (string)a["UserId"] == userId.Trim());

        /// <summary>The agent whose latest token this is; a token replaced by a later login (another device) is no longer valid.</summary>
        public JObject AgentOfToken(string token)
        {
            if (token == null || !TokenOwner.TryGetValue(token.Trim(), out var userId) || !IsLatest(token, userId)) return null;
            return Agent(userId);
        }

        /// <summary>Whether the token was ever issued (then, if it is not the latest, its user logged in elsewhere).</summary>
        public bool Issued(string token) => token != null && TokenOwner.ContainsKey(token.Trim());

        public string IssueToken(string userId)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            TokenOwner[token] = userId;
            LatestToken[userId] = token;
            return token;
        }

        public bool IsLatest(string token, string userId) =>
            token != null && userId != null && LatestToken.TryGetValue(userId.Trim(), out var t) && t == token.Trim();

        public int NextId(string name, string field)
        {
            var ids = Rows(name).Select(o => (int?)o[field] ?? 0).ToList();
            return ids.Count == 0 ? 1 : ids.Max() + 1;
        }

        public static DateTime Date(JToken t)
        {
            var s = (string)t;
            if (string.IsNullOrEmpty(s)) return DateTime.MinValue;
            string[] formats = { "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "dd/MM/yyyy", "dd-MM-yyyy", "yyyy-MM-dd HH:mm:ss" };
            if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
        }

        /// <summary>Parses a date the app formatted with its own culture; falls back to today.</summary>
        public static DateTime ParseClientDate(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return DateTime.Today;
            foreach (var c in new[] { CultureInfo.InvariantCulture, new CultureInfo("id-ID"), new CultureInfo("en-US"), new CultureInfo("en-GB") })
                if (DateTime.TryParse(s, c, DateTimeStyles.None, out var d)) return d;
            return DateTime.Today;
        }

        // ---- files: uploads and generated images ----

        public (byte[] Data, string ContentType)? GetFile(string path)
        {
            path = path.TrimStart('/');
            if (files.TryGetValue(path, out var f)) return f;
            // /materials/{id}.html: a coaching page (e-learning material shown in the app's web view).
            if (path.StartsWith("materials/", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".html", StringComparison.OrdinalIgnoreCase))
            {
                var id = Path.GetFileNameWithoutExtension(path);
                var m = Rows("materials").FirstOrDefault(x => ((int?)x["ID"])?.ToString(CultureInfo.InvariantCulture) == id);
                if (m == null) return null;
                return (System.Text.Encoding.UTF8.GetBytes("<html><body><h3>" + (string)m["TITLE"] + "</h3><p>" + (string)m["DESC"] + "</p></body></html>"), "text/html; charset=utf-8");
            }
            // /media/promo{id}.pdf: the leaflet a banner links to, drawn from the banner's title and text.
            if (path.StartsWith("media/promo", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                var id = Path.GetFileNameWithoutExtension(path).Substring(5);
                var b = Rows("banners").FirstOrDefault(x => ((long?)x["Id"])?.ToString(CultureInfo.InvariantCulture) == id);
                if (b == null) return null;
                return (PdfMaker.Document((string)b["title"], new List<(string, string)> { ("Promo", (string)b["text"]), ("Berlaku s.d", (string)b["to"]) }), "application/pdf");
            }
            // /media/{name}.png: a plain image drawn in the colour the seed gives that name.
            if (path.StartsWith("media/", StringComparison.OrdinalIgnoreCase) && path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                var name = Path.GetFileNameWithoutExtension(path);
                var row = Rows("media").FirstOrDefault(m => (string)m["name"] == name);
                if (row == null) return null;
                using var img = new Image<Rgba32>((int?)row["width"] ?? 640, (int?)row["height"] ?? 240, Color.Parse((string)row["color"] ?? "#1E88E5"));
                using var ms = new MemoryStream();
                img.SaveAsPng(ms);
                return (ms.ToArray(), "image/png");
            }
            return null;
        }

        /// <summary>Stores an upload at path and its thumbnail at path + ".thumb" (an image shrunk to 200 px wide).</summary>
        public void StoreFile(string path, byte[] data, bool makeThumb = true)
        {
            string type = "application/octet-stream";
            byte[] thumb = data;
            try
            {
                using var img = Image.Load(data, out var format);
                type = format.DefaultMimeType;
                if (img.Width > 200)
                    img.Mutate(x => x.Resize(200, 0));
                using var ms = new MemoryStream();
                img.Save(ms, format);
                thumb = ms.ToArray();
            }
            catch (Exception)
            {
                if (data.Length > 4 && data[0] == '%' && data[1] == 'P' && data[2] == 'D' && data[3] == 'F')
                    type = "application/pdf";
            }
            files[path] = (data, type);
            if (makeThumb)
                files[path + ".thumb"] = (thumb, type);
        }
    }
}
