/*
 * Channel page whose list header shows only while the view model has a category and no search
 * runs; on appearing it may focus search once and reload data.
 */
using RadioTvModel.ViewModels;
using RadioTvModel.Libs;
using RadioTvModel.Services;
using RadioTvModel.Models;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVsPage : ContentPage
    {
        bool isLoaded;

        public TVsPage()
        {
            InitializeComponent();

            var viewModel = BindingContext as RadioTvsPageViewModel;
            // Saved so the header can be put back after a search clears it.
            var oldHeader = collectionView.Header;

            if (viewModel.Category == null)
                collectionView.Header = null;

            viewModel.SearchingEvent += (isSearching) =>{

                // A running search or a missing category hides the header; otherwise the saved one
                // returns.
                if (isSearching || viewModel.Category == null) {

                    collectionView.Header = null;
                    return;
                }

                collectionView.Header = oldHeader;

            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The static focus flag is read only on first appearance, then reset so it acts once.
            if (!isLoaded)
            {
                isLoaded = true;

                if (RadioTvsPageViewModel.isFocusSearch)
                {
                    searchBar.Focus();
                }

                RadioTvsPageViewModel.isFocusSearch = false;
            }

            var vm = BindingContext as RadioTvsPageViewModel;

            // Runs on every appearance, but only for None or Radio settings.
            if(SettingService.Category == TypesCategory.None || SettingService.Category == TypesCategory.Radio)
                await vm.LoadData();
        }
    }
}
