/*
 * Code-behind for a content page whose XAML is compiled at build time; the markup defines all
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlarmPage : ContentPage
    {
        public AlarmPage()
        {
            // Loads the layout declared in the matching XAML.
            InitializeComponent();
        }
    }
}
