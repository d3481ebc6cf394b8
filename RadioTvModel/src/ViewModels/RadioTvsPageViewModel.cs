/*
 * Backs a paged list of radio or TV stations with a delayed server search. LoadData(list, orderBy)
 * sorts a list, keeps it whole in _collectionRadioTvs and shows only its first 18 items in
 * RadioTvs; ItemTresholdReachedAction then appends up to 18 more per call until the list runs out.
 * Typing in TextSearch restarts an 800 ms timer whose search result replaces the list, and
 * clearing the text restores the full list kept in _dataRadioTvs.
 */
namespace RadioTvModel.ViewModels
{
    using Models;
    using Services;
    using System.Windows.Input;
    using System.Collections.ObjectModel;
    using Xamarin.Forms;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Threading;

    public class RadioTvsPageViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Full unfiltered list for this page, shown again whenever the search text is cleared.
        /// </summary>
        private List<RadioTv> _dataRadioTvs;
        /// <summary>
        /// Sorted list that paging reads from, as returned by RadioTvService.GetRadioTvsAds.
        /// </summary>
        private List<RadioTv> _collectionRadioTvs;
        /// <summary>
        /// Items already shown; its Count is the offset where the next page starts.
        /// </summary>
        private List<RadioTv> _currentRadioTvs;
        private ObservableCollection<RadioTvItemViewModel> _radioTvs;
        private string textSearch;
        /// <summary>
        /// Kept at 5 while more items remain and set to -1 once the list is exhausted or paging
        /// fails.
        /// </summary>
        private int _itemTreshold;
        private readonly int _loadEachDataCount = 18;
        public static bool isFocusSearch;
        #endregion

        #region Events
        public delegate void SearchingEventDelegate(bool isSearching);
        public event SearchingEventDelegate SearchingEvent;
        #endregion
        /// <summary>
        /// Any type other than Radio, including RadioTV, is treated as TV; IsLoading starts true
        /// until a LoadData call clears it.
        /// </summary>
        public RadioTvsPageViewModel(List<RadioTv> radioTvs, CategoryItemViewModel category = null, Types type = Types.TV)
        {
            IsLoading = true;
            _dataRadioTvs = radioTvs;
            this.Category = category;
            this.RadioTvs = new ObservableCollection<RadioTvItemViewModel>();
            _currentRadioTvs = new List<RadioTv>();
            ItemTreshold = 5;
            this.Type = type == Types.Radio ? Types.Radio : Types.TV;
        }
        
        public RadioTvsPageViewModel(Types? type = null)
        {
            _dataRadioTvs = new List<RadioTv>();
            RadioTvs = new ObservableCollection<RadioTvItemViewModel>();
            _currentRadioTvs = new List<RadioTv>();
            ItemTreshold = 5;
            // An explicit type maps as in the other constructor; without one the app-wide setting
            // is used, with RadioTV falling back to TV.
            this.Type = type != null ? (type == Types.Radio ? Types.Radio : Types.TV) : SettingService.TypeApp == Types.RadioTV ? Types.TV : SettingService.TypeApp;
        }

        #region Properties
        public CategoryItemViewModel Category { get; set; }
        public bool IsSearch { get; set; }
        public ObservableCollection<RadioTvItemViewModel> RadioTvs
        {
            get => this._radioTvs;
            set => SetValue(ref this._radioTvs, value);
        }
                
        public string TextSearch
        {
            get => textSearch;
            set
            {
                // Only a real change starts a search, so assigning the same text again neither
                // restarts the timer nor reloads.
                if (TextSearch != value)
                {
                    SetValue(ref this.textSearch, value);
                    SearchRadioTvs(value);
                }
            }
        }
        public int ItemTreshold
        {
            get => _itemTreshold;
            set => SetValue(ref _itemTreshold, value);
        }
        public Types Type { get; set; }
        public static bool IsLoadedTVs { get; set; }
        public static bool IsLoadedRadios { get; set; }
        #endregion

        #region Commands
        public ICommand ItemTresholdReachedCommand => new Command(ItemTresholdReachedAction);
        #endregion
        
        #region Methods
        private void ItemTresholdReachedAction()
        {
            try
            {
                if (_collectionRadioTvs == null || _collectionRadioTvs.Count == 0) return;
                // Example: with 40 items and 18 shown this takes 18 more, then 4 at offset 36,
                // then 0 at offset 40.
                var items = _collectionRadioTvs.GetRange(_currentRadioTvs.Count, GetEachDataCount());
                if (items.Count == 0)
                {
                    // An empty page means everything is shown, so the threshold goes to -1.
                    ItemTreshold = -1;
                    return;
                }
                items.ForEach(x => 
                {
                    _currentRadioTvs.Add(x);
                });
                foreach(var item in items)
                {
                    RadioTvs.Add(RadioTvService.CheckRadioTv(item));
                }
            }
            catch
            {
                // Any failure while reading a page stops further paging instead of retrying.
                ItemTreshold = -1;
            }
        }
        /// <summary>
        /// Returns the page size capped by the items still unshown, so GetRange stays within the
        /// list.
        /// </summary>
        private int GetEachDataCount()
        {
            var count = _collectionRadioTvs.Count - _currentRadioTvs.Count;
            if (count >= _loadEachDataCount) return _loadEachDataCount;
            else return count;
        }
        /// <summary>
        /// Shared by every search call; swapping in a new source cancels the one before it.
        /// </summary>
        private CancellationTokenSource throttleCts = new CancellationTokenSource();
        private async void SearchRadioTvs(string text)
        {
            // Blank text skips the delay and shows the full list at once.
            if (String.IsNullOrWhiteSpace(text))
            {
                // Cleared so a later parameterless LoadData call reloads instead of returning
                // early.
                IsLoaded = false;
                // Cancels any pending or running search so a delayed result cannot replace the
                // restored full list.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                await LoadData(_dataRadioTvs);
                SearchingEvent(false);
            }
            else
            {
                // Each change cancels the previous timer, so typing three letters 200 ms apart
                // runs one search, for the full text.
                Interlocked.Exchange(ref throttleCts, new CancellationTokenSource()).Cancel();
                var token = throttleCts.Token;
                // OnlyOnRanToCompletion skips the continuation for a cancelled delay, and
                // FromCurrentSynchronizationContext runs the search on the calling context, where
                // the collection is changed.
                Task.Delay(TimeSpan.FromMilliseconds(800), token)
                   .ContinueWith(t => 
                   {
                       LoadSearchRadioTvs(text, token);
                   },
                   CancellationToken.None,
                   TaskContinuationOptions.OnlyOnRanToCompletion,
                   TaskScheduler.FromCurrentSynchronizationContext());                
            }
        }
        private async void LoadSearchRadioTvs(string text, CancellationToken token)
        {
            IsLoading = true;
            this.RadioTvs.Clear();

            // type_app is the enum name in lower case, e.g. Types.Radio gives "radio".
            var param = new Dictionary<string, string>
            {
                { "search", text },
                { "type_app", Enum.GetName(Type.GetType(), Type).ToLower() },
                { "database_name", AppService.DBName },
                { "version", App.GetVersionApp().ToString()}
            };
            param.Add("playerId", await NotificationService.GetPlayerId());

            var search = await ApiService.GeneralGet<List<RadioTv>>(param, "SearchRadiosDB");
            // A search cancelled while its request ran leaves the list as the newer text made it.
            if (token.IsCancellationRequested)
                return;
            // A failed request leaves the list empty and shows an error.
            if (!search.IsSucces)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message10"));
                return;
            }

            var radioTvs = search.Result;
            IsLoaded = false;

            // Each result's Favorite flag is overwritten from DataService before display.
            radioTvs.ForEach(x => 
            {
                x.Favorite = DataService.CheckFavoriteRadioTv(x);
            });
            await LoadData(radioTvs, orderBy: null);
            // True reports that search results are shown; the blank-text path raises false.
            SearchingEvent(true);
        }
              
        public async Task LoadData(List<RadioTv> radioTvs, string orderBy = null)
        {
            IsLoading = true;
            this.RadioTvs.Clear();

            if (orderBy == null)
            {
                // Default order is by Tunings plus Favorites: a station with 10 and 5 scores 15
                // and comes before one with 12 and 0.
                radioTvs = radioTvs.OrderByDescending(x => x.Tunings + x.Favorites).ToList();
            }
            else
            {
                switch (orderBy)
                {
                    case "Populars":
                        radioTvs = radioTvs.OrderByDescending(x => x.Tunings).ToList();
                        break;
                    case "Favorites":
                        radioTvs = radioTvs.OrderByDescending(x => x.Favorites).ToList();
                        break;
                    case "Last":
                        radioTvs = radioTvs.OrderByDescending(x => x.Id).ToList();
                        break;
                    // An unknown orderBy keeps the list in its given order.
                    default:
                        break;
                }
            }

            // A new collection replaces the cleared one, and both paging lists are reset so paging
            // restarts after the first page.
            this.RadioTvs = new ObservableCollection<RadioTvItemViewModel>();
            _collectionRadioTvs = RadioTvService.GetRadioTvsAds(radioTvs, 6).ToList();
            _currentRadioTvs = _collectionRadioTvs.Take(_loadEachDataCount).ToList();

            foreach(var item in _currentRadioTvs)
            {
                this.RadioTvs.Add(RadioTvService.CheckRadioTv(item));
            }            
            // Restored to 5 so paging resumes after an earlier -1.
            ItemTreshold = 5;
            await Task.Delay(300);
            IsLoading = false;
        }
        
        /// <summary>
        /// Loads this page's Type from RadioTvService.RadioTvs, filtered by the station's type
        /// string, then sorts and shows the first page; it returns at once when IsLoaded is set.
        /// </summary>
        public async Task LoadData()
        {
            if (IsLoaded) return;
            IsLoading = true;            
            var collection = new List<RadioTv>();

            if (Type == Types.Radio && IsLoadedRadios)
            {
                collection = RadioTvService.RadioTvs[Type].Where(x => x.Type == "radio").ToList();
            }
            else if (Type == Types.TV && IsLoadedTVs)
            {
                collection = RadioTvService.RadioTvs[Type].Where(x => x.Type == "tv").ToList();
            }
            else
            {
                collection = RadioTvService.RadioTvs[Type].Where(x => x.Type == (Type == Types.Radio ? "radio" : "tv")).ToList();
            }
            if (collection == null)
            {
                IsLoading = false;
                return;
            }
            
            // IsLoadedRadios and IsLoadedTVs are static, so they are shared by every instance of
            // this view model.
            if (Type == Types.Radio)
            {
                IsLoadedRadios = true;
            }
            else
            {
                IsLoadedTVs = true;
            }

            _dataRadioTvs = collection;
            await LoadData(collection, orderBy: null);
            // IsLoaded is only set while the server is connected, so a load made offline runs
            // again on the next call.
            if (MainViewModel.GetInstance().IsServerConnected)
            {
                IsLoaded = true;
            }
        }
        #endregion
    }
}
