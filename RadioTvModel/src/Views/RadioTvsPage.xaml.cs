/*
 * Code-behind for a collection page that shows its header only when the view model has a category
 * and no search is running. On its first appearance it focuses the search bar if a static view
 * model flag asks for it.
 */
using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioTvsPage : ContentPage {

        bool isLoaded = false;

        public RadioTvsPage() {
            InitializeComponent();

            RadioTvsPageViewModel viewModel = BindingContext as RadioTvsPageViewModel;

            //検索ページ
            object HeaderView = collectionView.Header;
            // HeaderView keeps the original header, so the SearchingEvent handler can put it back
            // after clearing it.
            if(viewModel.Category == null) collectionView.Header = null;

            viewModel.SearchingEvent += (isSearching) => {
                if(isSearching || viewModel.Category == null) collectionView.Header = null;
                else collectionView.Header = HeaderView;
            };
        }
        
        protected override async void OnAppearing() {

            base.OnAppearing();

            // OnAppearing runs every time the page is shown, so isLoaded limits the focus check to
            // the first time.
            if(!isLoaded) {
                isLoaded = true;

                //検索フォーカス
                if(RadioTvsPageViewModel.isFocusSearch) {
                    searchBar.Focus();
                }
                RadioTvsPageViewModel.isFocusSearch = false;
            }
        }

    }
}
