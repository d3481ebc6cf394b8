/*
 * Keeps the selected tab and the view model's SelectedPage in step both ways: the view model sends
 * an "IPTVPageChange" message with a tab index to switch tabs, and every tab change writes the new
 * index back and clears the search text. Android swipe paging is disabled so swiping doesn't
 * change tabs.
 */
using System;
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPTVPage : Xamarin.Forms.TabbedPage
    {
        public IPTVPage()
        {
            On<Xamarin.Forms.PlatformConfiguration.Android>().DisableSwipePaging();
            On<Xamarin.Forms.PlatformConfiguration.Android>()
                .SetIsLegacyColorModeEnabled(false);

            InitializeComponent();
            MessagingCenter.Subscribe<IPTVPageViewModel, int>(this, "IPTVPageChange", (sender,value) => {
                try
                {                    
                    // An index outside Children throws here and is swallowed, so the current tab
                    // stays as it was.
                    CurrentPage = Children[value];
                }
                catch (Exception ex){}
            });
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            IPTVPageViewModel viewModel = this.BindingContext as IPTVPageViewModel;
            // Requires BindingContext to be an IPTVPageViewModel, and also runs after a
            // message-driven switch.
            viewModel.SelectedPage = this.Children.IndexOf(this.CurrentPage);
            viewModel.TextSearch = string.Empty;
        }

    }
}
