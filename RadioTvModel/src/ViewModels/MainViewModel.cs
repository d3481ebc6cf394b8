/*
 * Holds app-wide state for a radio and TV app as one shared view model, reached through
 * GetInstance. The constructor builds the child page view models and subscribes to server and
 * network events that set IsServerConnected and IsConnection. It also binds App.IsLoadedApp so
 * that, once loading reports true, it sets Status and loads the menu and home data.
 * CurrentPlayerView and RadioTvSelected track what is playing, and clearing the player clears the
 * selection too. The ad flags are read live from SettingService, and CheckCountInterstitial counts
 * calls toward the target stored by SetCountInterstitial.
 */
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        #region Fileds
        /// <summary>
        /// Set by the constructor, so any MainViewModel created directly, not only through
        /// GetInstance, becomes the shared instance.
        /// </summary>
        static MainViewModel instance;
        private RadioTvItemViewModel _radioTvSelected;
        private PlayerViewModel _currentPlayerView;
        private bool _isCurrentRadioTv;
        private bool _isServerConnected;
        private bool isConnection;
        private bool isAlarm;
        private StatusApp status;

        #endregion

        public TimeSpan CacheDurationPicture { get; set; } = TimeSpan.FromDays(30);
        public MainViewModel()
        {
            // Stored before the child view models are built, so a GetInstance call made while
            // building them returns this object instead of making a second one.
            instance = this;
            IsLoading = true;
            FavoritePageViewModel = new FavoritePageViewModel();
            MenuPageViewModel = new MenuPageViewModel();
            HomePageViewModel = new HomePageViewModel();
            RadioTvs = new List<RadioTvItemViewModel>();
            IPTVPageViewModel = new IPTVPageViewModel();
            // Both flags start true, so the UI treats the app as online until an event says
            // otherwise.
            IsServerConnected = true;

            IsConnection = true;
            // The server event only copies the reported state into IsServerConnected when it
            // differs from the current value.
            ApiService.ServerConnectedEvent += (isConnected) =>
             {
                 if (isConnected != IsServerConnected)
                 {
                     IsServerConnected = isConnected;
                 }
             };
            // Losing network access leaves IsServerConnected as it is. Regaining any access sets
            // it back to true until ApiService reports a failure.
            Connectivity.ConnectivityChanged += (sender, e) =>
            {
                if (e.NetworkAccess == NetworkAccess.None)
                {
                    IsConnection = false;
                }
                else
                {
                    IsConnection = true;
                    IsServerConnected = true;
                }
            };
            // Uses assignment rather than +=, so the newest instance replaces any handler bound
            // earlier. Status is chosen from SettingService.IsActive before the menu and home data
            // load.
            App.IsLoadedApp = async (_isLoaded) =>
             {
                 if (_isLoaded)
                 {
                     if (SettingService.IsActive)
                     {
                         Status = StatusApp.Loaded;
                     }
                     else
                     {
                         Status = StatusApp.Locked;
                     }
                     MenuPageViewModel.LoadMenu();
                     await HomePageViewModel.LoadData();
                 }
             };
        }


        public static MainViewModel GetInstance()
        {
            if (instance == null )
            {
                instance = new MainViewModel();
            }
            return instance;
        }
        /// <summary>
        /// Clears the stored reference so GetInstance builds a fresh view model, whose constructor
        /// then rebinds App.IsLoadedApp to itself.
        /// </summary>
        public static MainViewModel NewInstance()
        {
            instance = null;
            return GetInstance();
        }

        #region ViewModels

        public SourceIPTVPageViewModel SourceIPTVPageViewModel { get; set; }
        public ChannelsPageViewModel ChannelsPageViewModel { get; set; }
        public GroupsPageViewModel GroupsPageViewModel { get; set; }
        public NotificationsPageViewModel NotificationsPageViewModel { get; set; }
        public NotificationPageViewModel NotificationPageViewModel { get; set; }
        public HomePageViewModel HomePageViewModel { get; set; }
        public FavoritePageViewModel FavoritePageViewModel { get; set; }
        public MenuPageViewModel MenuPageViewModel { get; set; }
        public ThemePageViewModel ThemePageViewModel { get; set; }
        public LanguagePageViewModel LanguagePageViewModel { get; set; }
        public ReportPageViewModel ReportPageViewModel { get; set; }
        public CategoryPageViewModel CategoryPageViewModel { get; set; }
        public RadioTvsPageViewModel RadioTvsPageViewModel { get; set; }
        public IPTVPageViewModel IPTVPageViewModel { get; set; }
        public List<RadioTvItemViewModel> RadioTvs { get; set; }
        public CustomChannelPopupViewModel CustomChannelPopupViewModel { get; set; }
        public M3UPopupViewModel M3UPopupViewModel { get; set; }
        /// <summary>
        /// The setter never writes the field. A new non-null item is passed to
        /// RadioTvService.SelectRadioTv, and null is ignored. The field changes only through
        /// UpdateRadioTvSelected or when CurrentPlayerView is cleared.
        /// </summary>
        public RadioTvItemViewModel RadioTvSelected
        {
            get
            {
                return _radioTvSelected;
            }
            set
            {
                if (_radioTvSelected == value)
                {
                    return;
                }
                if (value != null)
                {
                    RadioTvService.SelectRadioTv(value);
                }
            }
        }
        public bool IsRequireUpdate
        {
            get; set;
        }
        public bool IsUpdateApp
        {
            get; set;
        }
        public PlayerViewModel CurrentPlayerView
        {
            get => _currentPlayerView;
            set
            {
                // Clearing the player also clears the IPTV channel selection and unmarks the
                // selected item. It then raises the change for RadioTvSelected, because its field
                // is reset directly.
                if (value == null)
                {
                    IsCurrentRadioTv = false;
                    IPTVPageViewModel.ChannelSelected = null;
                    if (_radioTvSelected != null)
                    {
                        _radioTvSelected.IsSelected = false;
                    }
                    _radioTvSelected = null;
                    OnPropertyChanged(nameof(RadioTvSelected));
                }
                else
                {
                    IsCurrentRadioTv = true;
                }
                // The player view replaced stops following the shared media manager.
                if (_currentPlayerView != value)
                {
                    _currentPlayerView?.Detach();
                }
                // Runs after Detach, so the old view is detached before bindings see the new one.
                SetValue(ref _currentPlayerView, value, nameof(CurrentPlayerView));
            }
        }
        public bool IsCurrentRadioTv
        {
            get => _isCurrentRadioTv;
            set
            {
                SetValue(ref _isCurrentRadioTv, value, nameof(IsCurrentRadioTv));
            }
        }

        public bool IsServerConnected
        {
            get => _isServerConnected;
            set
            {
                SetValue(ref _isServerConnected, value, nameof(IsServerConnected));
            }
        }
        public bool IsConnection
        {
            get => isConnection;
            set
            {
                SetValue(ref isConnection, value, nameof(IsConnection));
            }
        }
        /// <summary>
        /// Stays 0 until SetCountInterstitial copies SettingService.CountInterstitial into it.
        /// </summary>
        private int TargetCountInterstitial { get; set; }    
        public int CurrentCountInterstitial { get; set; }
        /// <summary>
        /// Computed from SettingService on every read and never raises its own change.
        /// AdUpdateStatus has to be called after ad settings change so bindings re-read it.
        /// </summary>
        public bool IsBanner
        {
            get
            {
                if (!SettingService.IsPro &&                  
                    !string.IsNullOrWhiteSpace(SettingService.BannerId)
                    && SettingService.TypeAd != TypeAds.None)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsInterstitial
        {
            get
            {
                if (!SettingService.IsPro &&
                     !string.IsNullOrWhiteSpace(SettingService.InterstitialId)
                    && SettingService.TypeAd != TypeAds.None)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsAdNative
        {
            get
            {
                if (!SettingService.IsPro &&
                    !string.IsNullOrWhiteSpace(SettingService.NativeId)
                    && SettingService.TypeAd != TypeAds.None)
                {
                    return true;
                }
                return false;
            }
        }
        public bool IsAlarm
        {
            get => isAlarm;
            set
            {
                SetValue(ref isAlarm, value, nameof(IsAlarm));
            }
        }
        public Timer Timer { get; set; }
        public StatusApp Status { get => status; set => SetValue(ref status, value, nameof(Status)); }
        #endregion

        #region Metodos
        /// <summary>
        /// Forces bindings to re-read the three ad flags, which have no backing fields.
        /// </summary>
        public void AdUpdateStatus()
        {
            OnPropertyChanged(nameof(IsBanner));
            OnPropertyChanged(nameof(IsInterstitial));
            OnPropertyChanged(nameof(IsAdNative));
        }
        /// <summary>
        /// Writes the field directly, skipping the setter and RadioTvService, and still notifies
        /// bindings.
        /// </summary>
        public void UpdateRadioTvSelected(RadioTvItemViewModel radioTv)
        {
            _radioTvSelected = radioTv;
            OnPropertyChanged(nameof(RadioTvSelected));
        }
        /// <summary>
        /// Starts a new counting cycle. This is the only place the counter goes back to zero.
        /// </summary>
        public void SetCountInterstitial()
        {
            TargetCountInterstitial = SettingService.CountInterstitial;
            CurrentCountInterstitial = 0;
        }      
        /// <summary>
        /// With a target of 3, calls at counts 0 and 1 only advance the count. At 2, it retries
        /// loading if the ad is in Error or Loading state, then moves to 3. At 3, it shows a loaded
        /// ad through the player or starts a load. The count is not advanced or reset there, so
        /// later calls keep reaching that branch until SetCountInterstitial runs.
        /// </summary>
        public async Task CheckCountInterstitial()
        {
            // Pro users, a blank interstitial id and TypeAds.None all skip the counting entirely.
            if (!IsInterstitial)
            {
                return;
            }
            var ad = DependencyService.Get<IAdInterstitial>();
            // Returning while an ad is on screen keeps calls made during display from counting.
            if (ad == null || ad.Status == StatusAd.Displaying)
            {
                return;
            }

           
            if (CurrentCountInterstitial == TargetCountInterstitial)
            {
                if (ad.Status == StatusAd.Loaded)
                {
                    // With no current player nothing is shown, and the count stays at the target
                    // for the next call.
                    var showAd = CurrentPlayerView?.ShowAd();
                    if (showAd != null)
                    {
                        await showAd;
                    }
                }
                else if (ad.Status != StatusAd.Displaying)
                {
                    //Se não carregou, tenta carregar no próximo clique
                    ad.LoadAd();
                }
            }        
            else if (CurrentCountInterstitial == TargetCountInterstitial - 1)
            {
                // Preloading one call early gives the ad time to be Loaded when the target call
                // arrives.
                if (ad.Status == StatusAd.Error || ad.Status == StatusAd.Loading)
                {
                    //Se não carregou, tenta carregar no click anterior
                    ad.LoadAd();
                }
                CurrentCountInterstitial++;
            }
            else
            {
                CurrentCountInterstitial++;
            }
        }
        #endregion
    }
}
