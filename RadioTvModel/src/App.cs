/*
 * Builds the app's themed flyout main page, then on start fetches startup configuration from the
 * server. The user and device description is first sent through ApiService.SetCountryUser and
 * stored, then sent to "InitAppUser". A successful reply fills SettingService with ad identifiers,
 * app type, location, category, EPG and account flags. A version number taken from the build
 * string is compared with the server's version to set update flags on the shared MainViewModel.
 * Listeners are then told through the static LoadAdSetting and IsLoadedApp callbacks, and on
 * resume a floating widget is closed when a TV item is selected.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RadioTvModel.Locator;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using RadioTvModel.Views.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static NavigationPage Navigator { get; internal set; }

        public static FlyoutPage MasterPage { get; internal set; }

        /// <summary>
        /// Receives the server's Ad after the settings are stored, which is null when the reply
        /// carries no ad.
        /// </summary>
        public static Action<Ad> LoadAdSetting { get; set; }

        /// <summary>
        /// Called with true only after a successful reply; a failed reply or an exception never
        /// calls it.
        /// </summary>
        public static Action<bool> IsLoadedApp { get; set; }

        public App()
        {
            InitializeComponent();

            ThemeService.InitTheme();

            RequestedThemeChanged += ThemeService.ChangeThemeApp;

            MainPage = new Views.MasterPage();
        }

        public static int GetVersionApp()
        {
            // Keeps the last three characters of the build string, so "1042" gives "042" and a
            // version of 42. If those characters don't parse, the result is 0.
            var ch = AppInfo.BuildString.Reverse().Take(3).Reverse().ToArray();
            int.TryParse(new string(ch), out int version);

            return version;
        }

        /// <summary>
        /// Any exception from the load is caught inside LoadDataApp, so none escapes this async
        /// void handler.
        /// </summary>
        protected override async void OnStart()
        {
            // Runs before LoadDataApp, whose user data asks NotificationService for a player id.
            NotificationService.Init();

            await LoadDataApp();
        }

        public async Task LoadDataApp()
        {
            try
            {
                // GetUserData returns null when building or registering the user fails, and that
                // null is then sent as the request body.
                var response = await ApiService.GeneralPut<DataApp>(await GetUserData(), "InitAppUser");

                if (response.IsSucces)
                {
                    if (response.Result.Ad != null)
                    {

                        // An empty id is stored whenever the id is blank or its enable flag is
                        // off, so one empty value covers both cases.
                        if (string.IsNullOrWhiteSpace(response.Result.Ad.BannerId) || !response.Result.Ad.IsBanner)
                        {
                            SettingService.BannerId = "";
                        }
                        else
                        {
                            SettingService.BannerId = response.Result.Ad.BannerId;
                        }

                        if (string.IsNullOrWhiteSpace(response.Result.Ad.InterstitialId) || !response.Result.Ad.IsInterstitial)
                        {
                            SettingService.InterstitialId = "";
                        }
                        else
                        {
                            SettingService.InterstitialId = response.Result.Ad.InterstitialId;
                        }

                        if (string.IsNullOrWhiteSpace(response.Result.Ad.NativeId) || !response.Result.Ad.IsNative)
                        {
                            SettingService.NativeId = "";
                        }
                        else
                        {
                            SettingService.NativeId = response.Result.Ad.NativeId;
                        }

                        // Unlike the other ids, this one has no enable flag and is cleared only
                        // when blank.
                        if (string.IsNullOrWhiteSpace(response.Result.Ad.AppAdId))
                        {
                            SettingService.AppAdId = "";
                        }
                        else
                        {
                            SettingService.AppAdId = response.Result.Ad.AppAdId;
                        }

                        SettingService.CountInterstitial = response.Result.Ad.CountInterstitial;
                        SettingService.TypeAd = response.Result.Ad.TypeAd;
                    }

                    SettingService.TypeApp = response.Result.DataBase.Type;
                    SettingService.Location = response.Result.DataBase.Location;
                    SettingService.Category = response.Result.DataBase.Category;
                    SettingService.IsEPG = response.Result.DataBase.IsEPG;
                    SettingService.EPGPackName = response.Result.DataBase.EPGPackName;
                    SettingService.IsPro = response.Result.IsPro;
                    SettingService.IsActive = response.Result.IsActive;

                    // With a local version of 42, a server version of 45 marks a required update,
                    // while a server version of 40 marks IsUpdateApp and leaves only the plain
                    // Radio or TV type.
                    if (GetVersionApp() < response.Result.DataBase.Version)
                    {
                        MainViewModel.GetInstance().IsRequireUpdate = true;
                    }
                    else if (GetVersionApp() > response.Result.DataBase.Version)
                    {
                        MainViewModel.GetInstance().IsUpdateApp = true;
                        // Any type other than Radio becomes TV.
                        SettingService.TypeApp = SettingService.TypeApp == Types.Radio ? Types.Radio : Types.TV;
                        SettingService.IsEPG = false;
                    }

                    LoadAdSetting?.Invoke(response.Result.Ad);

                    // Raised so that bindings re-read IsBanner after the banner id has changed.
                    MainViewModel.GetInstance().OnPropertyChanged(nameof(MainViewModel.IsBanner));

                    IsLoadedApp?.Invoke(true);
                }
            }
            catch (Exception x)
            {
            }
        }

        private async Task<User> GetUserData()
        {
            try
            {
                var user = new User
                {
                    AppDataBase = AppService.DBName,
                    AppVersion = GetVersionApp().ToString(),
                    DeviceManufacturer = DeviceInfo.Manufacturer,
                    DeviceModel = DeviceInfo.Model,
                    DeviceOS = DeviceInfo.Platform.ToString(),
                    DeviceOSVersion = DeviceInfo.VersionString,
                    Language = TranslateService.CurrentLanguageCode,
                    PlayerId = await NotificationService.GetPlayerId(),
                    DeviceIdiom = DeviceInfo.Idiom.ToString()
                };

                // The user returned by the server is stored and returned; if anything throws, the
                // method returns null and SettingService.User is not set.
                var request = await ApiService.SetCountryUser(user);

                SettingService.User = request;

                return request;
            }
            catch (Exception ex)
            {
            }

            return null;
        }


        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            // Radio apps never close the widget on resume.
            if (SettingService.TypeApp == Types.Radio)
            {
                return;
            }

            if (MainViewModel.GetInstance().RadioTvSelected?.Model?.Type == "tv")
            {
                // The null-conditional call skips the close when no IFloatingWidgetService is
                // registered.
                DependencyService.Get<Interfaces.IFloatingWidgetService>()?.CloseFloatingWidgetService();
            }
        }
    }
}
