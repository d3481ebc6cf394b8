namespace RadioTvModel.Models
{
    /// <summary>
    /// InitAppUser: the settings the server gives this device.
    /// </summary>
    public class DataApp
    {
        public Ad Ad { get; set; }

        public DataBase DataBase { get; set; }

        public bool IsPro { get; set; }

        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The app's database settings on the server.
    /// </summary>
    public class DataBase
    {
        public Types Type { get; set; }

        public string Location { get; set; }

        public TypesCategory Category { get; set; }

        public bool IsEPG { get; set; }

        public string EPGPackName { get; set; }

        public int Version { get; set; }
    }

    /// <summary>
    /// Ad settings.
    /// </summary>
    public class Ad
    {
        public string BannerId { get; set; }

        public bool IsBanner { get; set; }

        public string InterstitialId { get; set; }

        public bool IsInterstitial { get; set; }

        public string NativeId { get; set; }

        public bool IsNative { get; set; }

        public string AppAdId { get; set; }

        public int CountInterstitial { get; set; }

        public TypeAds TypeAd { get; set; }
    }
}
