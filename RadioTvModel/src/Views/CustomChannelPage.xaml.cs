/*
 * Xamarin.Forms page whose constructor just builds the content declared in its build-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomChannelPage : ContentPage
    {
        public CustomChannelPage()
        {
            InitializeComponent();
        }
    }
}
