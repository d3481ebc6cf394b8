namespace RadioTvModel.Models
{
    /// <summary>
    /// This device as InitAppUser sends it.
    /// </summary>
    public class User
    {
        public string AppDataBase { get; set; }

        public string AppVersion { get; set; }

        public string DeviceManufacturer { get; set; }

        public string DeviceModel { get; set; }

        public string DeviceOS { get; set; }

        public string DeviceOSVersion { get; set; }

        public string DeviceIdiom { get; set; }

        public string Language { get; set; }

        public string PlayerId { get; set; }

        /// <summary>
        /// The country, from the IP lookup.
        /// </summary>
        public string Location { get; set; }

        public string Email { get; set; }
    }

    /// <summary>
    /// The IP lookup's answer.
    /// </summary>
    public class Location
    {
        public string country { get; set; }
    }
}
