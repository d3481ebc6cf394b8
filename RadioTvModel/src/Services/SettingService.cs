/*
 * Keeps the app's user settings in Xamarin.Essentials Preferences, with one key per property. Each
 * key is the property's own name, taken by nameof, so renaming a property leaves its stored value
 * behind under the old key. Every getter returns its stated default until a value has been set.
 * Enum settings are stored as their int value and cast back on read. User is held only in memory
 * and is never written to Preferences.
 */
using RadioTvModel.Models;

using Xamarin.Essentials;

namespace RadioTvModel.Services
{
    public static class SettingService
    {
        /// <summary>
        /// A plain static property: it is null after each process start until code assigns it,
        /// whatever IsSaveUser holds.
        /// </summary>
        public static User User { get; set; }

        public static string Language
        {
            // An empty string means no language was chosen, and TranslateService then keeps the
            // thread's current UI culture.
            get => Preferences.Get(nameof(Language), string.Empty);
            set => Preferences.Set(nameof(Language), value);
        }

        public static int ColorId
        {
            // The default comes from AppService. ThemeService looks this id up among its accent
            // colors, numbered 1 to 19.
            get => Preferences.Get(nameof(ColorId), AppService.DefaultColorId);
            set => Preferences.Set(nameof(ColorId), value);
        }

        public static int ThemeId
        {
            // Theme 0 is the Auto entry in ThemeService, which follows the operating system's
            // light or dark mode, so a fresh install follows the device.
            get => Preferences.Get(nameof(ThemeId), 0);
            set => Preferences.Set(nameof(ThemeId), value);
        }

        public static bool IsAcceptPrivacy
        {
            get => Preferences.Get(nameof(IsAcceptPrivacy), false);
            set => Preferences.Set(nameof(IsAcceptPrivacy), value);
        }

        public static bool IsSaveUser
        {
            get => Preferences.Get(nameof(IsSaveUser), false);
            set => Preferences.Set(nameof(IsSaveUser), value);
        }

        public static bool IsShowReferenceRadioTv
        {
            get => Preferences.Get(nameof(IsShowReferenceRadioTv), true);
            set => Preferences.Set(nameof(IsShowReferenceRadioTv), value);
        }

        public static string BannerId
        {
            get => Preferences.Get(nameof(BannerId), string.Empty);
            set => Preferences.Set(nameof(BannerId), value);
        }

        public static string InterstitialId
        {
            get => Preferences.Get(nameof(InterstitialId), string.Empty);
            set => Preferences.Set(nameof(InterstitialId), value);
        }

        public static string NativeId
        {
            get => Preferences.Get(nameof(NativeId), string.Empty);
            set => Preferences.Set(nameof(NativeId), value);
        }

        public static bool IsPro
        {
            get => Preferences.Get(nameof(IsPro), false);
            set => Preferences.Set(nameof(IsPro), value);
        }

        public static System.DateTime EPGDownloaded
        {
            // When nothing is stored, the default is computed at each read from the current time
            // plus the interval, e.g. an interval of 3 gives now plus three days.
            get => Preferences.Get(nameof(EPGDownloaded), System.DateTime.Now.AddDays(IntervalEPGDownload));
            set => Preferences.Set(nameof(EPGDownloaded), value);
        }

        public static int IntervalEPGDownload
        {
            // The EPGDownloaded getter reads this value for its default, so changing the interval
            // also moves that default while no download time is stored.
            get => Preferences.Get(nameof(IntervalEPGDownload), 1);
            set => Preferences.Set(nameof(IntervalEPGDownload), value);
        }

        public static string AppAdId
        {
            get => Preferences.Get(nameof(AppAdId), string.Empty);
            set => Preferences.Set(nameof(AppAdId), value);
        }

        public static Types TypeApp
        {
            // The cast does not validate, so a stored int that matches no Types member comes back
            // as that raw value; Category and TypeAd behave the same way.
            get => (Types)Preferences.Get(nameof(TypeApp), 0);
            set => Preferences.Set(nameof(TypeApp), (int)value);
        }

        public static string Location
        {
            get => Preferences.Get(nameof(Location), string.Empty);
            set => Preferences.Set(nameof(Location), value);
        }

        public static int CountInterstitial
        {
            get => Preferences.Get(nameof(CountInterstitial), 4);
            set => Preferences.Set(nameof(CountInterstitial), value);
        }

        public static TypesCategory Category
        {
            get => (TypesCategory)Preferences.Get(nameof(Category), 0);
            set => Preferences.Set(nameof(Category), (int)value);
        }

        public static TypeAds TypeAd
        {
            get => (TypeAds)Preferences.Get(nameof(TypeAd), 0);
            set => Preferences.Set(nameof(TypeAd), (int)value);
        }

        public static bool IsActive
        {
            get => Preferences.Get(nameof(IsActive), true);
            set => Preferences.Set(nameof(IsActive), value);
        }

        public static bool IsEPG
        {
            get => Preferences.Get(nameof(IsEPG), false);
            set => Preferences.Set(nameof(IsEPG), value);
        }

        public static string EPGPackName
        {
            get => Preferences.Get(nameof(EPGPackName), string.Empty);
            set => Preferences.Set(nameof(EPGPackName), value);
        }


        public static void Clear()
        {
            // Preferences.Clear removes every key in the app's default preference store, not only
            // the ones named in this class, and it leaves User as it is.
            Preferences.Clear();
        }

    }
}
