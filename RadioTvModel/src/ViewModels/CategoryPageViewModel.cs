/*
 * Builds the category list for one Type, radio or TV. LoadData fetches search data and sorts the
 * categories by their name in the current language. It moves the category with id 0 to the end
 * with the accent color and wraps each category in a CategoryItemViewModel. For a type whose
 * stations are not yet loaded, it also passes each station through RadioTvService.CheckRadioTv.
 * The search command opens the station page over every station of this type that MainViewModel
 * already holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class CategoryPageViewModel : BaseViewModel
    {
        #region Campos

        private ObservableCollection<CategoryItemViewModel> categories;

        #endregion

        #region Constructores
        public CategoryPageViewModel(Types type)
        {
            Categories = new ObservableCollection<CategoryItemViewModel>();
            Type = type;

        }

     
        #endregion

        #region Propiedades

        public ObservableCollection<CategoryItemViewModel> Categories
        {
            get => categories;
            set => SetValue(ref categories, value);
        }

        public Types Type { get; set; }

        #endregion

        #region Comandos
        public ICommand OpenSearchCommand { get { return new Command(OpenSearchAction); } }

        private async void OpenSearchAction()
        {

            // Maps Type to the "radio"/"tv" string stored on each station model.
            var type = Type == Types.Radio ? "radio" : "tv";

            List<RadioTv> radiosTvs = MainViewModel.GetInstance()
                .RadioTvs.Where(x => x.Model.Type == type).Select(x => x.Model).ToList();

            MainViewModel.GetInstance().RadioTvsPageViewModel =
                new RadioTvsPageViewModel(radiosTvs, null, Type);

            // Static flag on RadioTvsPageViewModel, set before navigating so it is in place when
            // the new page appears.
            RadioTvsPageViewModel.isFocusSearch = true;

            await NavigationService.Navigate(Pages.RadioTvsPage);

            await MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData(radiosTvs, null);

        }


        #endregion


        #region Metodos

        public async Task LoadData()
        {
            // After one successful load this returns at once. IsLoaded is only set while the
            // server is connected, so a load made offline runs again on the next call.
            if (IsLoaded) return;

            IsLoading = true;

            SearchData searchData = await RadioTvService.GetSearchData(Type);

            // A null result ends loading and leaves the current Categories as they were.
            if (searchData == null)
            {
                IsLoading = false;
                return;
            }

            // TypeDescriptor finds the Category property named by the language code and falls back
            // to "en" when none matches; that property's value is the sort key.
            var prop = System.ComponentModel.TypeDescriptor.GetProperties(typeof(Category))
            .Find(TranslateService.CurrentLanguageCode, false);

            if (prop == null) prop = System.ComponentModel.TypeDescriptor.GetProperties(typeof(Category))
            .Find("en", false);

            searchData.Categories = searchData.Categories.OrderBy(x => prop.GetValue(x)).ToList();

            //mover la categoria con Id 0 a lo ultimo
            Category firstCategory = searchData.Categories.FirstOrDefault(x=>x.CategoryId == 0);

            // The id 0 category gets the current accent color and the "icon" value before it is
            // added back last.
            if (firstCategory !=null)
            {

                searchData.Categories.Remove(firstCategory);
                firstCategory.Color = ThemeService.GetAccentColor(SettingService.ColorId);
                firstCategory.Icon = "icon";
                searchData.Categories.Add(firstCategory);
            }

            Categories.Clear();
            foreach (Category category in searchData.Categories)
            {
                Categories.Add(new CategoryItemViewModel(category));
            }




            // && binds tighter than ||, so this reads (radio and radios not loaded) or (TV and TVs
            // not loaded). With no braces, only the ForEach below depends on it.
            if (Type == Types.Radio && !RadioTvsPageViewModel.IsLoadedRadios ||
                Type == Types.TV && !RadioTvsPageViewModel.IsLoadedTVs)

                searchData.RadioTvs?.ForEach(x => RadioTvService.CheckRadioTv(x));


            // Waits 300 ms before raising Categories and clearing IsLoading.
            await Task.Delay(300);

            OnPropertyChanged(nameof(Categories));

            IsLoading = false;
           

            if (MainViewModel.GetInstance().IsServerConnected) IsLoaded = true;
        }


        #endregion

    }
}
