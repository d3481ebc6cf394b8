/*
 * Wraps one home-screen section, identified by its model's Name, for display. The constructor
 * marks the section as loading and gives it a translated title from a fixed set of names.
 * HomePageViewModel later fills the section through LoadRadioTvs, which wraps each item and ends
 * the loading state. MoreAction opens a category page for the section. For "Recent" it uses the
 * stored recent entries resolved against the cached list; for any other section it uses the whole
 * cached list for the current app type.
 */
namespace RadioTvModel.ViewModels
{
    using RadioTvModel.Models;
    using RadioTvModel.Services;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class HomeItemViewModel : BaseViewModel<HomeData>
    {
        private ObservableCollection<RadioTvItemViewModel> radioTvs;
        private string _title;
        private bool isMore;

        public ObservableCollection<RadioTvItemViewModel> RadioTvs
        {
            get => this.radioTvs;
            set => this.SetValue(ref this.radioTvs, value);
        }

        public string Title
        {
            get => this._title;
            set => this.SetValue(ref this._title, value);
        }

        public bool IsMore
        {
            get => this.isMore;
            set => this.SetValue(ref this.isMore, value);
        }

        #region Command      
        public ICommand MoreCommand => new Command(this.MoreAction);
        #endregion

        #region Constructor
        public HomeItemViewModel(HomeData model) : base(model)
        {
            this.IsLoading = true;
            this.LoadData();
        }
        #endregion

        #region Method

        /// <summary>
        /// For "Recent", each stored recent id is looked up in the cached list, and ids no longer
        /// present are dropped, so the result follows the recents' order. Any other section passes
        /// the whole cached list.
        /// </summary>
        private void MoreAction()
        {
            var radioTvs = new List<RadioTv>();
            // A radio app keeps radio; any other TypeApp means TV, the key GetHomeData caches under.
            var type = SettingService.TypeApp == Types.Radio ? Types.Radio : Types.TV;
            if (Model.Name == "Recent")
            {
                var recents = DataService.GetRecentRadioTv();
                foreach (var radiotv in recents.ToList())
                {
                    var data = RadioTvService.RadioTvs[type].FirstOrDefault(x => x.Id == radiotv.Id);
                    if (data != null)
                    {
                        radioTvs.Add(data);
                    }
                }
            }
            else
            {
                radioTvs = RadioTvService.RadioTvs[type];
            }

            // The category page gets the theme accent color and this section's translated title,
            // while Model.Name is passed as the source key.
            CategoryItemViewModel categoryItemViewModel = new(new()
            {
                Color = ThemeService.GetAccentColor(SettingService.ColorId),
                Name = this.Title
            });
            categoryItemViewModel.OpenCategoryAction(radioTvs, type, Model.Name);
        }

        private void LoadData()
        {
            // Any name outside these five, including the "Randoms" carousel section, gets an empty
            // title.
            switch (Model.Name)
            {
                case "Populars":
                    this.Title = TranslateService.Translator("Page_Text_PopularRadios");
                    break;
                case "Randoms":
                    this.Title = TranslateService.Translator("Page_Text_RandomRadios");
                    break;
                case "Favorites":
                    this.Title = TranslateService.Translator("Page_Text_FavoriteRadios");
                    break;
                case "Last":
                    this.Title = TranslateService.Translator("Page_Text_LastRadios");
                    break;
                case "Recent":
                    this.Title = TranslateService.Translator("Page_Text_RecentRadios");
                    break;
                default:
                    this.Title = string.Empty;
                    break;
            }
        }

        public void LoadRadioTvs(List<RadioTv> radioTvs)
        {
            // A new collection replaces the old one rather than being cleared, so repeated loads
            // do not accumulate items. The model's list is replaced too.
            this.RadioTvs = new ObservableCollection<RadioTvItemViewModel>();
            this.Model.RadioTvs = radioTvs;
            // Each model goes through RadioTvService.CheckRadioTv, which returns the item view
            // model that gets shown.
            this.Model.RadioTvs.ForEach(x => this.RadioTvs.Add(RadioTvService.CheckRadioTv(x)));
            this.OnPropertyChanged(nameof(this.RadioTvs));
            // Ten or more items turn on the "more" option; for example, a 9-item list leaves
            // IsMore as it was.
            if (this.RadioTvs.Count >= 10)
            {
                this.IsMore = true;
            }
            this.IsLoading = false;
        }
        #endregion
    }
}
