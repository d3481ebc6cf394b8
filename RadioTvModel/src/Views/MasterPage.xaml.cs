/*
 * Flyout page that, whenever it appears, stores itself and its navigation element in static App
 * properties for other code to reach.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : FlyoutPage
    {
        public MasterPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These App references stay unset until the page first appears, not when it is
            // constructed.
            App.MasterPage = this;
            App.Navigator = navigation;
        }
    }
}
