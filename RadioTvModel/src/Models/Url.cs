/*
 * Describes one stream address: its source, its media type and whether it is the station's default
 * choice.
 */
namespace RadioTvModel.Models
{
    /// <summary>
    /// One stream address of a station.
    /// </summary>
    public class Url
    {
        /// <summary>
        /// This constructor lets a serializer create an empty instance and then set the properties.
        /// </summary>
        public Url()
        {
        }

        public Url(string source, TypesMedia type, bool isDefault)
        {
            Source = source;
            Type = type;
            IsDefault = isDefault;
        }

        public string Source { get; set; }

        public TypesMedia Type { get; set; }

        public bool IsDefault { get; set; }
    }
}
