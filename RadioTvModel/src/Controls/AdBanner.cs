/*
 * A Xamarin.Forms view that holds only a banner size choice and has no drawing or loading logic of
 * its own.
 */
namespace RadioTvModel.Controls
{
    public class AdBanner : Xamarin.Forms.View
    {
        public AdBanner()
        {

        }

        /// <summary>
        /// This is a plain property, not a bindable one, so it cannot be a binding target.
        /// </summary>
        public Sizes Size { get; set; }

        public enum Sizes
        {
            Standardbanner = 0,
            LargeBanner = 1,
            MediumRectangle = 2,
            FullBanner = 3,
            Leaderboard = 4,
            SmartBannerPortrait = 5
        }
    }
}
