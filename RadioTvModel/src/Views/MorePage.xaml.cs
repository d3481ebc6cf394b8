/*
 * Page that loads its menu on first appearance through its MenuPageViewModel binding context, then
 * skips loading when shown again.
 */
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePage : ContentPage
    {
        /// <summary>
        /// Set on first appearance so LoadMenu runs once per page instance.
        /// </summary>
        bool isPageLoaded;
        public MorePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must already be a MenuPageViewModel here.
            if (!isPageLoaded)
            {
                isPageLoaded = true;

                (BindingContext as MenuPageViewModel).LoadMenu();
            }
        }
    }
}
