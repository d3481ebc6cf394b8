/*
 * Tabbed favorites page: on Android it turns off swiping between tabs, it drops the second tab
 * unless the app type is RadioTV, and on each tab change it passes the tab's index to the view
 * model and reloads the data.
 */
using RadioTvModel.Libs;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using AndroidTabbedPage = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage;
using IOSTabbedPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.TabbedPage;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritePage : Xamarin.Forms.TabbedPage
    {


        public FavoritePage()
        {
            InitializeComponent();

            On<Android>().DisableSwipePaging();
            On<Android>().SetIsLegacyColorModeEnabled(false);

            // Removing index 1 shifts any later tab down by one, so the index sent to the view
            // model is its position among the remaining tabs.
            if (SettingService.TypeApp != Models.Types.RadioTV)
                Children.RemoveAt(1);
           
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // A BindingContext of another type makes this cast throw, and a null one fails on the
            // next line.
            var viewModel = (FavoritePageViewModel)this.BindingContext;
            viewModel.SelectedType = Children.IndexOf(this.CurrentPage);
            viewModel.LoadData();
        }
    }
}
