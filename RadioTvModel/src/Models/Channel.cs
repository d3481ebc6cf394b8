using SQLite;

namespace RadioTvModel.Models
{
    /// <summary>
    /// A channel of an IPTV playlist, or a custom channel (IsCustom).
    /// </summary>
    public class Channel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int IPTVId { get; set; }

        /// <summary>
        /// The playlist's tvg-id.
        /// </summary>
        public string TvId { get; set; }

        public string Name { get; set; }

        public string Source { get; set; }

        public string Picture { get; set; }

        public string Location { get; set; }

        public string GroupName { get; set; }

        public TypesMedia TypeMedia { get; set; }

        public bool IsFavorite { get; set; }

        public bool IsCustom { get; set; }
    }
}
