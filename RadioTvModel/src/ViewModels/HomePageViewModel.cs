/*
 * Drives the home screen. LoadData builds placeholder sections (Recent only when stored recents
 * exist, then Last, Populars and Favorites) plus a separate Randoms carousel section. It then
 * uploads pending tracing records, fetches home data and hands each named list to the matching
 * section. A successful load while the server is connected sets IsLoaded, and later calls then
 * return at once. After loading it may offer an app update and starts one 3-second carousel timer.
 * Search and "all" actions create a fresh RadioTvsPageViewModel on MainViewModel, navigate to its
 * page, then load it.
 */
namespace RadioTvModel.ViewModels
{
    using RadioTvModel.Models;
    using RadioTvModel.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class HomePageViewModel : BaseViewModel
    {
        #region Attributes
        private ObservableCollection<HomeItemViewModel> homeItems;
        private HomeItemViewModel randomRadioTvs;
        /// <summary>
        /// Position of the carousel over RandomRadioTvs.RadioTvs; the timer started in LoadData
        /// advances it.
        /// </summary>
        private int indexRandomCarousel;
        /// <summary>
        /// Ensures the carousel timer is started at most once per instance.
        /// </summary>
        private bool isCarouselStarted;
        #endregion

        #region Properties
        public ObservableCollection<HomeItemViewModel> HomeItems
        {
            get => this.homeItems;
            set => this.SetValue(ref this.homeItems, value);
        }

        public HomeItemViewModel RandomRadioTvs
        {
            get => this.randomRadioTvs;
            set => this.SetValue(ref this.randomRadioTvs, value);
        }

        /// <summary>
        /// Recomputed on every read: ThemeId 1 selects the light icon and any other theme the dark
        /// one. UpdateIconSearch makes the view read it again.
        /// </summary>
        public string IconSearch => GetIconSearch();

        /// <summary>
        /// A new array is built on each read, with TV first and Radio second, in the current
        /// language.
        /// </summary>
        public string[] TypesApp => new string[]
        {
            TranslateService.Translator(Translate.TV),
            TranslateService.Translator(Translate.Radio)
        };

        public int IndexRandomCarousel
        {
            get => this.indexRandomCarousel;
            set => this.SetValue(ref this.indexRandomCarousel, value);
        }
        #endregion

        #region Commands

        public ICommand SearchCommand => new Command(this.SearchAction);
        public ICommand MenuCommand => new Command(() => App.MasterPage.IsPresented = true);
        public ICommand AllRadioTvsCommand => new Command(AllRadioTvsAction);
        public ICommand DetailLockedCommand => new Command(DetailLockedAction);
        public ICommand ContactCommand => new Command(ContactAction);

        #endregion

        #region Constructors

        public HomePageViewModel()
        {
            this.HomeItems = new ObservableCollection<HomeItemViewModel>();
        }
        #endregion


        #region Methods

        private async void ContactAction()
        {
            try
            {
                string body = string.Empty;
                // The diagnostic header (app name, version, notification player id) is added only
                // when a user is stored; otherwise the body stays empty.
                if (SettingService.User != null)
                {
                    string title = TranslateService.Translator("Dialog_Text_Message14");
                    string nameApp = AppService.AppName;
                    string versionApp = App.GetVersionApp().ToString();
                    string playerId = await NotificationService.GetPlayerId();

                    body = $"- - - {title} - - -\r\n\r\n" +
                        $"App: {nameApp}\r\n" +
                        $"Version: {versionApp}\r\n" +
                        $"PlayerId: {playerId}\r\n" +
                        "- - - - - - - - - - - - - - - - - - - - - - - - - - - -\r\n\r\n";
                }

                // Both exception handlers below swallow the error, so a device without email or a
                // failed compose does nothing visible.
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = Services.TranslateService.Translator("Email_Title_Reactivation"),
                    Body = body,
                    To = new List<string>() { "support@app.example" }
                });
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
                // Some other exception occurred
            }

        }

        private async void DetailLockedAction()
        {
            // The current language code is passed as a query parameter so the page opens in the
            // app's language.
            await Browser.OpenAsync($"http://app.example/Home/LockedUser?language={TranslateService.CurrentLanguageCode}");
        }

        private async void AllRadioTvsAction()
        {
            // A new view model is created each time so the page starts fresh. Its data loads only
            // after navigation has completed.
            MainViewModel.GetInstance().RadioTvsPageViewModel = new(SettingService.TypeApp);
            await NavigationService.Navigate(Pages.RadioTvsPage);
            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData();
        }

        private async void SearchAction()
        {
            // The static flag is set before the page is created and asks it to focus its search
            // field.
            RadioTvsPageViewModel.isFocusSearch = true;
            MainViewModel.GetInstance().RadioTvsPageViewModel = new(SettingService.TypeApp);
            await NavigationService.Navigate(Pages.RadioTvsPage);
            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData();
        }

        private string GetIconSearch()
        {
            return SettingService.ThemeId == 1 ? "ic_action_search_light" : "ic_action_search_dark";
        }

        public void UpdateIconSearch()
        {
            this.OnPropertyChanged(nameof(this.IconSearch));
        }

        public async Task LoadData()
        {
            try
            {
                // IsLoaded is set only after home data arrived while the server was connected, so
                // offline or failed loads are retried on the next call.
                if (this.IsLoaded)
                {
                    return;
                }

                this.IsLoading = true;
                this.HomeItems.Clear();
                // Randoms is kept out of HomeItems because it feeds the carousel rather than the
                // section list.
                this.RandomRadioTvs = new(new()
                {
                    Name = "Randoms",
                });

                var recents = DataService.GetRecentRadioTv();
                // The Recent placeholder is added only for a non-empty local list; it is removed
                // later if the server data has no Recent section.
                if (recents?.Count > 0)
                {
                    this.HomeItems.Add(new(new()
                    {
                        Name = "Recent",
                    }));
                }

                this.HomeItems.Add(new(new()
                {
                    Name = "Last",
                }));

                this.HomeItems.Add(new(new()
                {
                    Name = "Populars",
                }));

                this.HomeItems.Add(new(new()
                {
                    Name = "Favorites",
                }));

                await Task.Delay(500);

                if (!SettingService.IsAcceptPrivacy)
                {
                    await NavigationService.Navigate(Pages.PolicyPage);
                }

                // Stored tracing records are cleared locally only after a successful upload, so a
                // failed upload is retried on a later load.
                var radioTvTracing = DataService.GetRadioTvsTracing();

                if (radioTvTracing?.Count > 0)
                {
                    var response = await ApiService.GeneralPut<object>(radioTvTracing, "UpdateRadioTvTracing");
                    if (response.IsSucces)
                    {
                        DataService.CleanRadioTvsTracing();
                    }
                }

                var homeDatas = await RadioTvService.GetHomeData();

                if (homeDatas != null)
                {
                    // Server sections with no matching placeholder are ignored. A placeholder with
                    // no matching data keeps the loading state its constructor set.
                    foreach (var homeItem in homeDatas)
                    {
                        if (homeItem.Name == "Randoms")
                        {
                            this.RandomRadioTvs.LoadRadioTvs(homeItem.RadioTvs);
                        }
                        else
                        {
                            var item = this.HomeItems.FirstOrDefault(x => x.Model.Name == homeItem.Name);
                            if (item != null)
                            {
                                item.LoadRadioTvs(homeItem.RadioTvs);
                            }
                        }

                    }

                    var recent = homeDatas.FirstOrDefault(x => x.Name == "Recent");
                    if (recent == null)
                    {
                        // Collection.Remove returns false for a null argument, so this does
                        // nothing when no Recent placeholder was added.
                        this.HomeItems.Remove(this.HomeItems.FirstOrDefault(x => x.Model.Name == "Recent"));
                    }

                    this.OnPropertyChanged(nameof(this.HomeItems));
                    this.OnPropertyChanged(nameof(this.RandomRadioTvs));

                    if (MainViewModel.GetInstance().IsServerConnected)
                    {
                        this.IsLoaded = true;
                    }
                }
                else
                {
                    // A null response reaches the catch block and shows the generic error.
                    throw new Exception();
                }

                // Loading ends before the update prompt, so the dialog appears over a filled page.
                this.IsLoading = false;

                if (MainViewModel.GetInstance().IsRequireUpdate)
                {
                    if (await DialogService.ShowConfirmationMessage(
                        title: Services.TranslateService.Translator("Dialog_Title_Update"),
                        message: Services.TranslateService.Translator("Dialog_Text_Message13"),
                        ok: Services.TranslateService.Translator("Dialog_Text_Install"),
                        no: Services.TranslateService.Translator("Dialog_Text_Later")))
                    {
                        // TryOpenAsync is used, so a store link that cannot be opened does not
                        // throw into the catch below.
                        await Launcher.TryOpenAsync(new Uri(RadioTvService.GetUrlStoreApp("com.example.Australia_Tv_Online")));
                    }
                }

                // Advances the carousel every 3 seconds and wraps to 0 after the last item, e.g.
                // with 5 items the index goes 0..4 then 0, and stays at 0 while a later load has
                // not filled the carousel yet. Returning true keeps the timer running for the
                // app's lifetime, so a later load does not start another one.
                if (!this.isCarouselStarted)
                {
                    this.isCarouselStarted = true;
                    Device.StartTimer(TimeSpan.FromSeconds(3), () =>
                    {
                        if (this.IndexRandomCarousel >= (this.RandomRadioTvs.RadioTvs?.Count ?? 0) - 1)
                        {
                            this.IndexRandomCarousel = 0;
                        }
                        else
                        {
                            this.IndexRandomCarousel++;
                        }
                        return true;
                    });
                }
            }
            catch (Exception)
            {
                // Also reached when home data is null. IsLoaded stays false, so the whole load
                // runs again next time.
                this.IsLoading = false;
                await DialogService.ShowMessage(
                    TranslateService.Translator(Translate.Error),
                    Services.TranslateService.Translator("Dialog_Text_Message10"));
            }
        }
        #endregion
    }
}
