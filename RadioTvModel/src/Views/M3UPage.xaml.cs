/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RadioTvModel.ViewModels;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class M3UPage : ContentPage
    {
        public M3UPage()
        {
            // Builds the XAML-defined controls; they do not exist before this call.
            InitializeComponent();
        }
    }
}
