using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace RadioTvModel.Models
{
    /// <summary>
    /// A radio or tv station as the server sends it; also the local row of favourites and recents.
    /// The server's Id is kept as the key.
    /// </summary>
    public class RadioTv
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// "radio" or "tv".
        /// </summary>
        public string Type { get; set; }

        public string Channel { get; set; }

        public string Picture { get; set; }

        public string Location { get; set; }

        public int CategoryId { get; set; }

        public string Tag { get; set; }

        public string UrlWeb { get; set; }

        public string DataBase { get; set; }

        /// <summary>
        /// 0 hides the item from favourites and recents.
        /// </summary>
        public int Status { get; set; }

        public int Favorites { get; set; }

        public int Tunings { get; set; }

        /// <summary>
        /// Local flag: the user marked it as favourite.
        /// </summary>
        public bool Favorite { get; set; }

        public DateTime? PlayedDate { get; set; }

        [Ignore]
        public List<Url> Urls { get; set; } = new List<Url>();

        /// <summary>
        /// Urls stored as JSON in its own column.
        /// </summary>
        [JsonIgnore]
        public string UrlsBlobbed
        {
            get => JsonConvert.SerializeObject(Urls);
            set => Urls = string.IsNullOrEmpty(value) ? new List<Url>() : JsonConvert.DeserializeObject<List<Url>>(value);
        }
    }
}
