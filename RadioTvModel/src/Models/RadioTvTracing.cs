using SQLite;

namespace RadioTvModel.Models
{
    /// <summary>
    /// Pending counter deltas of a station (its Id), uploaded to the server.
    /// </summary>
    public class RadioTvTracing
    {
        [PrimaryKey]
        public int Id { get; set; }

        public int Favorites { get; set; }

        public int Tunings { get; set; }
    }
}
