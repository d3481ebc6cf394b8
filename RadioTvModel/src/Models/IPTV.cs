using SQLite;

namespace RadioTvModel.Models
{
    /// <summary>
    /// A saved playlist source. Picture, TypeMedia, Channel and Location belong to the older custom channel popup.
    /// </summary>
    public class IPTV
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A file path or a URL.
        /// </summary>
        public string Source { get; set; }

        public TypeIPTV Type { get; set; }

        public string Picture { get; set; }

        public TypesMedia TypeMedia { get; set; }

        public string Channel { get; set; }

        public string Location { get; set; }
    }

    /// <summary>
    /// The picker's order: Local (a file), Remote (a URL).
    /// </summary>
    public enum TypeIPTV
    {
        Local,
        Remote
    }
}
