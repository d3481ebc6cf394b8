/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;


namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemePage : Xamarin.Forms.ContentPage
    {
        public ThemePage()
        {
            // Builds the controls declared in the XAML; they are unavailable before this runs.
            InitializeComponent();
        }
    }
}
