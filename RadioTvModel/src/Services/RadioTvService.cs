/*
 * Loads radio and TV station lists from the API, caches them per Types value, and starts playback
 * when the user picks a station. GetHomeData and GetSearchData fill the static station and
 * category caches and mark each station's Favorite flag from local data. On failure they show an
 * error dialog and return null. SelectRadioTv puts a radio or TV player view model on the shared
 * MainViewModel and then navigates to the matching player page. Smaller helpers convert between
 * Types and the API's type strings, reuse item view models by Id, record tuning and favorite
 * counts, insert ad placeholders into lists and classify stream URLs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Xamarin.Essentials;
using MediaManager.Library;

using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using RadioTvModel.Extensions;

namespace RadioTvModel.Services
{
    public static class RadioTvService
    {
        /// <summary>
        /// Stations are added here only with TryAdd, so a later load for a type that is already
        /// stored leaves the existing list unchanged.
        /// </summary>
        public static Dictionary<Types, List<RadioTv>> RadioTvs { get; set; } = new Dictionary<Types, List<RadioTv>>();
        static Dictionary<Types, List<Category>> CategoriesRadioTv { get; set; } = new Dictionary<Types, List<Category>>();

        public static int LastRadioTvId;
        static Dictionary<Types, IEnumerable<RadioTvItemViewModel>> GroupRadioTv { get; set; } = new Dictionary<Types, IEnumerable<RadioTvItemViewModel>>();

        /// <summary>
        /// Set while SelectRadioTv is running, so taps made while its navigation is awaited are
        /// ignored.
        /// </summary>
        static bool IsSelecting { get; set; }

        static MainViewModel MainView => MainViewModel.GetInstance();

        /// <summary>
        /// Both permissions are requested again if either one is not granted. The result is true
        /// only when both end up Granted, and any exception yields false.
        /// </summary>
        public static async Task<bool> CheckPermissionStorage()
        {
            try
            {
                PermissionStatus statusWrite = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                PermissionStatus statusRead = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (statusWrite != PermissionStatus.Granted || statusRead != PermissionStatus.Granted)
                {
                    statusWrite = await Permissions.RequestAsync<Permissions.StorageWrite>();
                    statusRead = await Permissions.RequestAsync<Permissions.StorageRead>();
                }
                if (statusWrite == PermissionStatus.Granted && statusRead == PermissionStatus.Granted)
                    return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static async Task<List<HomeData>> GetHomeData()
        {
            try
            {
                // A radio app asks for radios; any other TypeApp is treated as TV.
                Types currentType = SettingService.TypeApp == Types.Radio ? Types.Radio : Types.TV;
                var parameters = new Dictionary<string, string>
                {
                    { "database_name", AppService.DBName },
                    { "type_app", TypesToString(currentType) },
                    { "version", App.GetVersionApp().ToString() },
                    { "playerId", await NotificationService.GetPlayerId()}
                };

                var response = await ApiService.GeneralGet<HomeResult>(parameters, "GetHomeData");
                if (!response.IsSucces)
                    throw new Exception(response.Message);

                // The flat station list is null-guarded, but HomeDatas is not. A null HomeDatas
                // throws, and the catch below turns that into the error dialog and a null result.
                response.Result.RadioTvs?.ForEach(x => x.Favorite = DataService.CheckFavoriteRadioTv(x));
                RadioTvs.TryAdd(currentType, response.Result.RadioTvs);
                response.Result.HomeDatas.ForEach(x => x.RadioTvs.ForEach(rt => rt.Favorite = DataService.CheckFavoriteRadioTv(rt)));

                // The Recent section keeps only recently played stations that still appear in the
                // fresh server list, in the order GetRecentRadioTv returns them, using the
                // server's copies. For example, if the recent Ids are 5, 9 and 12 and the server
                // list has 5 and 12, Recent is [5, 12].
                var recentRadioTvs = DataService.GetRecentRadioTv();
                var recentRadioTvUpdateds = new List<RadioTv>();
                if (response.Result.RadioTvs != null)
                {
                    foreach (var radiotv in recentRadioTvs)
                    {
                        var newRadioTv = response.Result.RadioTvs.FirstOrDefault(x => x.Id == radiotv.Id);
                        if (newRadioTv != null)
                            recentRadioTvUpdateds.Add(newRadioTv);
                    }
                }
                if (recentRadioTvUpdateds != null && recentRadioTvUpdateds.Count != 0)
                {
                    var homeData = new HomeData
                    {
                        Name = "Recent",
                        RadioTvs = recentRadioTvUpdateds.Take(10).ToList(),
                    };
                    // Recent is appended after all server sections and capped at ten stations.
                    response.Result.HomeDatas.Add(homeData);
                }
                return response.Result.HomeDatas;
            }
            catch (Exception)
            {
                await DialogService.ShowMessage(TranslateService.Translator("Dialog_Title_Error"), TranslateService.Translator("Dialog_Text_Message10"));
                return null;
            }
        }

        public static async Task<SearchData> GetSearchData(Types type)
        {
            try
            {
                // Every type other than Radio filters by "tv". For example, RadioTV searches
                // return only TV stations from their cached list.
                var typeString = type == Types.Radio ? "radio" : "tv";
                // Categories that are already cached and non-empty are returned without a request,
                // except for RadioTV, which always goes to the server. This branch assumes
                // RadioTvs already holds a list for the type.
                if (type != Types.RadioTV && CategoriesRadioTv.ContainsKey(type) && CategoriesRadioTv[type] != null && CategoriesRadioTv[type].Count != 0)
                {
                    return new SearchData
                    {
                        Categories = CategoriesRadioTv[type],
                        RadioTvs = RadioTvs[type].Where(x => x.Type == typeString).ToList()
                    };
                }

                // Stations are requested only when none are cached for this type. For example,
                // after GetHomeData has cached the radio list, a Radio search asks for categories
                // only.
                bool withRadioTv = !RadioTvs.ContainsKey(type);
                var parameters = new Dictionary<string, string>
                {
                    { "database_name", AppService.DBName },
                    { "version", App.GetVersionApp().ToString() },
                    { "type", Enum.GetName(type.GetType(), type).ToLower()},
                    { "playerId", await NotificationService.GetPlayerId() },
                    { "withRadioTv", withRadioTv.ToString()},
                };

                var response = await ApiService.GeneralGet<SearchData>(parameters, "GetCategoriesDB");
                if (!response.IsSucces)
                {
                    await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message10"));
                    return null;
                }
                var searchData = response.Result;
                if (withRadioTv)
                {
                    RadioTvs.TryAdd(type, response.Result.RadioTvs);
                    RadioTvs[type].ForEach(x => x.Favorite = DataService.CheckFavoriteRadioTv(x));
                }
                // Category icons are turned into full URLs before caching, so the cached entries
                // already hold the converted value.
                searchData.Categories.ForEach(x => x.Icon = ApiService.GetIconUrl(x.Icon));
                // Unlike the station cache, categories are overwritten on every fetch.
                if (CategoriesRadioTv.ContainsKey(type))
                {
                    CategoriesRadioTv[type] = response.Result.Categories;
                }
                else
                {
                    CategoriesRadioTv.Add(type, response.Result.Categories);
                }
                // Stations always come from the cache, not from the response, so one filtered list
                // is returned whether or not this call downloaded them.
                searchData.RadioTvs = RadioTvs[type].Where(x => x.Type == typeString).ToList();
                return searchData;
            }
            catch
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message10"));
                return null;
            }
        }

        /// <summary>
        /// For an unselected item, this clears the previous selection, marks the new one, and
        /// builds a player view model holding every same-type station from MainView.RadioTvs plus
        /// this item's index. It then navigates and sets IsLoading. For an already selected item,
        /// it only reopens the player page, so the current player view model is kept.
        /// </summary>
        public static async void SelectRadioTv(RadioTvItemViewModel radioTv)
        {
            if (IsSelecting) return;
            IsSelecting = true;
            if (!radioTv.IsSelected)
            {
                if (MainView.RadioTvSelected != null)
                    MainView.RadioTvSelected.IsSelected = false;

                radioTv.IsSelected = true;

                if (radioTv.Model.Type == "radio")
                {
                    // For example, if the radios are [A, B, C] and B is tapped,
                    // IndexRadioTvGroupSelected is 1.
                    var radios = MainView.RadioTvs.Where(x => x.Model.Type == "radio");

                    MainView.CurrentPlayerView = new RadioViewModel(radioTv)
                    {
                        GroupRadioTv = new ObservableCollection<RadioTvItemViewModel>(radios),
                        IndexRadioTvGroupSelected = radios.IndexOf(radioTv),
                    };
                    await NavigationService.Navigate(Pages.RadioPlayerPage);
                    // IsLoading is set only after the navigation await has finished.
                    MainView.CurrentPlayerView.IsLoading = true;
                }
                if (radioTv.Model.Type == "tv")
                {
                    if (!radioTv.IsIPTV)
                    {
                        var tvs = MainView.RadioTvs.Where(x => x.Model.Type == "tv");

                        MainView.CurrentPlayerView = new TvViewModel(radioTv)
                        {
                            GroupRadioTv = new ObservableCollection<RadioTvItemViewModel>(tvs),
                            IndexRadioTvGroupSelected = tvs.IndexOf(radioTv)
                        };
                    }
                    else
                    {
                        // IPTV channels get no group list and always start at index 0.
                        MainView.CurrentPlayerView = new TvViewModel(radioTv) { IndexRadioTvGroupSelected = 0 };
                    }
                    await NavigationService.Navigate(Pages.TVPlayerPage);
                    // Only the TV player sets KeepScreenOn.
                    MainView.CurrentPlayerView.PlayerService.KeepScreenOn = true;
                    MainView.CurrentPlayerView.IsLoading = true;
                }
            }
            else
            {
                // Navigate<T> skips the push if the same player page is already on the modal
                // stack.
                if(radioTv.Model.Type == "radio")
                    await NavigationService.Navigate(Pages.RadioPlayerPage);
                else if(radioTv.Model.Type == "tv")
                    await NavigationService.Navigate(Pages.TVPlayerPage);
            }
            // Reset for every type, so a channel of another type does not block later taps.
            IsSelecting = false;
        }

        /// <summary>
        /// Each cached value is a deferred LINQ query, so every call re-reads MainView.RadioTvs at
        /// that moment. Results are limited to the current database name. An entry that enumerates
        /// to nothing is rebuilt.
        /// </summary>
        static ObservableCollection<RadioTvItemViewModel> GetGroupRadioTv(Types type)
        {
            if (!GroupRadioTv.ContainsKey(type))
            {
                GroupRadioTv.Add(type, MainView.RadioTvs.Where(x => x.Model.Type == TypesToString(type) && x.Model.DataBase == AppService.DBName));
            }
            else if (GroupRadioTv[type] == null || GroupRadioTv[type].Count() == 0)
            {
                GroupRadioTv[type] = MainView.RadioTvs.Where(x => x.Model.Type == TypesToString(type) && x.Model.DataBase == AppService.DBName);
            }
            return new ObservableCollection<RadioTvItemViewModel>(GroupRadioTv[type]);
        }

        /// <summary>
        /// Radio maps to "radio", TV to "tv" and every other value to "radiotv". StringToTypes
        /// below is the reverse mapping, and any unrecognised string becomes RadioTV.
        /// </summary>
        public static string TypesToString(this Types type)
        {
            if (type == Types.Radio)
                return "radio";
            else if (type == Types.TV)
                return "tv";
            else
                return "radiotv";
        }
        public static Types StringToTypes(this string type)
        {
            if (type == "radio")
                return Types.Radio;
            else if (type == "tv")
                return Types.TV;
            else
                return Types.RadioTV;
        }

        /// <summary>
        /// Returns the existing item view model with the same Id, or wraps the station and appends
        /// it, so callers share one item per Id. A null station returns null.
        /// </summary>
        public static RadioTvItemViewModel CheckRadioTv(RadioTv radioTv)
        {
            if (radioTv == null) return null;

            var newRadioTv = MainView.RadioTvs?.Where(x => x.Model.Id == radioTv.Id)?.FirstOrDefault();
            if (newRadioTv == null)
            {
                newRadioTv = new RadioTvItemViewModel(radioTv);
                MainView.RadioTvs.Add(newRadioTv);
            }
            return newRadioTv;
        }

        public static void UpdateTuningRadioTv(RadioTv radioTv)
        {
            // Tunings set to 1 records a single tuning in the tracing data before the station's
            // own tuning data is updated.
            DataService.UpdateRadioTvTracing(new RadioTvTracing
            {
                Id = radioTv.Id,
                Tunings = 1,
            });
            DataService.UpdateTuningRadioTv(radioTv);
        }
        /// <summary>
        /// Tracing is updated only after the local favorite update succeeds. Favorites is +1 when
        /// the station is now a favorite and -1 when it was removed, so Favorite must already hold
        /// the new state. An exception returns false.
        /// </summary>
        public static bool UpdateFavoriteRadioTv(RadioTv radioTv)
        {
            try
            {
                if (!DataService.UpdateFavoriteRadioTv(radioTv))
                    return false;
                return DataService.UpdateRadioTvTracing(new RadioTvTracing
                {
                    Id = radioTv.Id,
                    Favorites = radioTv.Favorite ? 1 : -1
                });
            }
            catch { return false; }
        }

        public static string GetUrlStoreApp(string packName)
        {
            // The store URL is built from the package name on Android only; other platforms get an
            // empty string, which RateApp checks.
            if (Device.RuntimePlatform == Device.Android)
                return "https://play.google.com/store/apps/details?id=" + packName;
            else
                return string.Empty;
        }

        /// <summary>
        /// Lists of count items or fewer are returned unchanged. Otherwise, when native ads are
        /// enabled, a null placeholder goes before every count-th station. For example, with count
        /// 7 and 15 stations, nulls go before the 7th and 14th stations, giving 17 entries.
        /// </summary>
        public static IEnumerable<RadioTv> GetRadioTvsAds(IEnumerable<RadioTv> Iradiotvs, int count = 7)
        {
            if (Iradiotvs.Count() <= count)
                return Iradiotvs;

            List<RadioTv> newRadioTvs = new List<RadioTv>();
            foreach (var radiotv in Iradiotvs)
            {
                if ((Iradiotvs.IndexOf(radiotv) + 1) % count == 0 && MainView.IsAdNative)
                    newRadioTvs.Add(null);
                newRadioTvs.Add(radiotv);
            }
            return newRadioTvs;
        }

        /// <summary>
        /// Matching is by substring, and ".m3u8" is checked first, so a URL containing both an HLS
        /// and a DASH marker is classed as Hls. A null URL, or one with neither marker, returns
        /// Default.
        /// </summary>
        public static TypesMedia GetTypeMediaUrl(string url)
        {
            if (url == null)
                return TypesMedia.Default;
            else
            {
                if (url.Contains(".m3u8"))
                    return TypesMedia.Hls;
                else if (url.Contains(".mpd") || url.Contains(".dash"))
                    return TypesMedia.Dash;
                else
                    return TypesMedia.Default;
            }
        }
    }
}
