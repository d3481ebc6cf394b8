using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage {

        /// <summary>
        /// Compiles the XAML, which binds its context to Main.LoginPageViewModel through the
        /// Locator resource.
        /// </summary>
        public LoginPage() {
            InitializeComponent();
        }

    }
}
