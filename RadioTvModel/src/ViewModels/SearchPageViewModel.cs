/*
 * Backs a search screen for one content type. LoadData fetches that type's categories once, sorts
 * them by their name in the current language and exposes them as Categories. OpenSearchCommand
 * builds a fresh RadioTvsPageViewModel from every loaded station of that type in MainViewModel. It
 * then sets RadioTvsPageViewModel.isFocusSearch, navigates to RadioTvsPage and loads the list into
 * it.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class SearchPageViewModel : BaseViewModel
    {

        #region Constructors
        public SearchPageViewModel(Types type)
        {
            Categories = new ObservableCollection<CategoryItemViewModel>();
            Type = type; 
        }     
        #endregion

        #region Properties     
        public ObservableCollection<CategoryItemViewModel> Categories
        {
            get => categories;
            set => SetValue(ref categories, value);
        }
        ObservableCollection<CategoryItemViewModel> categories;
        public Types Type { get; set; }
        #endregion

        #region Commands
        public ICommand OpenSearchCommand
        {
            get { return new Command(OpenSearchAction); }
        }  
        #endregion

        #region Methods
        private async void OpenSearchAction()
        {
            // Any Type other than Radio is matched against "tv".
            string type = Type == Types.Radio ? "radio" : "tv";
            List<RadioTv> radiosTvs = MainViewModel.GetInstance().RadioTvs.Where(x => x.Model.Type == type).Select(x => x.Model).ToList();

            MainViewModel.GetInstance().RadioTvsPageViewModel = new RadioTvsPageViewModel(radiosTvs, null, Type);
            RadioTvsPageViewModel.isFocusSearch = true;
            if (Type == Types.Radio)
            {
                await NavigationService.Navigate(Pages.RadioTvsPage);
            }
            else if (Type == Types.TV)
            {
                await NavigationService.Navigate(Pages.RadioTvsPage);
            }

            // Loading runs after navigation completes, into the view model just stored on
            // MainViewModel.
            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData(radiosTvs);
        }

		#endregion

		#region Data
		public async Task LoadData()
        {
            if (IsLoaded)
                return;

            IsLoading = true;
            var result = await RadioTvService.GetSearchData(Type);
            

            if (result != null)
            {
                // Category is searched for a property named by the current language code, such as
                // "fr", falling back to "en". That property's value is the sort key.
                var prop = TypeDescriptor.GetProperties(typeof(Category)).Find(TranslateService.CurrentLanguageCode, false);
                if (prop == null)
                    prop = TypeDescriptor.GetProperties(typeof(Category)).Find("en", false);

                result.Categories = result.Categories.OrderBy(x => prop.GetValue(x)).ToList();
                // The category with id 0 is moved to the end of the sorted list and given the
                // theme accent color and a fixed icon.
                var categoryPopular = result.Categories.FirstOrDefault(x => x.CategoryId == 0);
                if (categoryPopular != null)
                {
                    result.Categories.Remove(categoryPopular);
                    categoryPopular.Color = ThemeService.GetAccentColor(SettingService.ColorId);
                    categoryPopular.Icon = "icon";
                    result.Categories.Add(categoryPopular);
                }
                
                Categories.Clear();
                foreach (var category in result.Categories)
                {
                    Categories.Add(new CategoryItemViewModel(category));
                }

                // Stations are checked here only while RadioTvsPageViewModel reports the matching
                // type as not yet loaded.
                if ((Type == Types.Radio && !RadioTvsPageViewModel.IsLoadedRadios) || (Type == Types.TV && !RadioTvsPageViewModel.IsLoadedTVs))
                {
                    result.RadioTvs?.ForEach(x =>
                    {
                        RadioTvService.CheckRadioTv(x);
                    });
                }

                await Task.Delay(300);
                OnPropertyChanged(nameof(Categories));
                IsLoading = false;

                // IsLoaded is set only with a server connection, so data fetched offline is
                // fetched again on the next call. A null result likewise leaves IsLoaded false.
                if (MainViewModel.GetInstance().IsServerConnected)
                    IsLoaded = true;
                return;
            }
            IsLoading = false;
        }
		#endregion

	}
}
