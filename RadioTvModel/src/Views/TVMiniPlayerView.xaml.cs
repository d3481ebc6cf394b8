/*
 * Code-behind for a compiled XAML content view without its own logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVMiniPlayerView : ContentView
    {
        public TVMiniPlayerView()
        {
            // Builds the view's controls from its paired XAML markup.
            InitializeComponent();
        }
    }
}
