/*
 * Code-behind for a page that hides the list header whenever the view model has no category or is
 * searching, and focuses the search bar on first appearance if a static flag asks for it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadiosPage : ContentPage
    {
        bool isLoaded;

        public RadiosPage()
        {
            InitializeComponent();

            var viewModel = (BindingContext as RadioTvsPageViewModel);

            // Kept before any nulling so the search handler can restore it when searching ends.
            var header = collectionView.Header;

            if (viewModel.Category == null)
            {
                collectionView.Header = null;
            }

            viewModel.SearchingEvent += delegate (bool isSearching)
            {
                if (isSearching || viewModel.Category == null)
                {
                    collectionView.Header = null;
                }
                else
                {
                    collectionView.Header = header;
                }
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs once per page instance, so returning to this page doesn't refocus search.
            if (!isLoaded)
            {
                isLoaded = true;

                if (RadioTvsPageViewModel.isFocusSearch)
                {
                   searchBar.Focus();
                }

                // The flag is static and shared, so it is reset after use.
                RadioTvsPageViewModel.isFocusSearch = false;
            }
        }
    }
}
