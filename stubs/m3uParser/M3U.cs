// Stands in for m3uParser.NET: parses extended M3U playlists (#EXTM3U / #EXTINF with k="v" attributes) into medias.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using m3uParser.Model;

namespace m3uParser
{
    public static class M3U
    {
        static readonly HttpClient http = new HttpClient();
        static readonly Regex attribute = new Regex("([\\w-]+)=(?:\"([^\"]*)\"|(\\S+))");

        public static async Task<Extm3u> ParseFromUrlAsync(string url) => Parse(await http.GetStringAsync(url));

        public static Extm3u ParseFromFile(string path) => Parse(File.ReadAllText(path));

        public static Extm3u ParseBytes(byte[] bytes) => Parse(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));

        /// <summary>
        /// Each #EXTINF line and the URL line after it make one Media; the title follows the first comma outside quotes.
        /// </summary>
        public static Extm3u Parse(string text)
        {
            var medias = new List<Media>();
            bool isM3u = false;
            Media pending = null;
            foreach (var raw in (text ?? string.Empty).Split('\n'))
            {
                var line = raw.Trim().TrimStart('\uFEFF');
                if (line.StartsWith("#EXTM3U", StringComparison.OrdinalIgnoreCase))
                {
                    isM3u = true;
                }
                else if (line.StartsWith("#EXTINF:", StringComparison.OrdinalIgnoreCase))
                {
                    isM3u = true;
                    if (pending != null)
                        medias.Add(pending);
                    pending = ParseInfo(line.Substring(8));
                }
                else if (line.Length > 0 && line[0] != '#')
                {
                    var media = pending ?? new Media { Title = new Title(string.Empty, string.Empty), Attributes = new Attributes() };
                    media.MediaFile = line;
                    medias.Add(media);
                    pending = null;
                }
            }
            if (!isM3u)
                throw new FormatException("The text is not an M3U playlist.");
            if (pending != null)
                medias.Add(pending);
            return new Extm3u(medias);
        }

        static Media ParseInfo(string info)
        {
            int comma = -1;
            bool quoted = false;
            for (int i = 0; i < info.Length && comma < 0; i++)
            {
                if (info[i] == '"')
                    quoted = !quoted;
                else if (info[i] == ',' && !quoted)
                    comma = i;
            }
            var title = comma < 0 ? string.Empty : info.Substring(comma + 1);
            var attributes = new Attributes();
            foreach (Match m in attribute.Matches(comma < 0 ? info : info.Substring(0, comma)))
            {
                var value = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
                switch (m.Groups[1].Value.Replace("-", string.Empty).ToLowerInvariant())
                {
                    case "tvglogo": attributes.TvgLogo = value; break;
                    case "tvgid": attributes.TvgId = value; break;
                    case "grouptitle": attributes.GroupTitle = value; break;
                    case "urltvg": attributes.UrlTvg = value; break;
                }
            }
            return new Media { Title = new Title(title, title.Trim()), Attributes = attributes };
        }
    }

    public class Media
    {
        /// <summary>
        /// The URL line; null when the entry has none.
        /// </summary>
        public string MediaFile { get; set; }
        public Title Title { get; set; }
        public Attributes Attributes { get; set; }
    }

    public class Title
    {
        public Title(string rawTitle, string innerTitle)
        {
            RawTitle = rawTitle;
            InnerTitle = innerTitle;
        }

        public string RawTitle { get; }
        public string InnerTitle { get; }
    }

    public class Attributes
    {
        public string TvgLogo { get; set; }
        public string TvgId { get; set; }
        public string GroupTitle { get; set; }
        public string UrlTvg { get; set; }
    }
}

namespace m3uParser.Model
{
    public class Extm3u
    {
        public Extm3u(IEnumerable<Media> medias) => Medias = medias;

        public IEnumerable<Media> Medias { get; }
    }
}
