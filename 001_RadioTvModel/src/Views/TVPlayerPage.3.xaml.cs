using MediaManager.Playback;
using RadioTvModel.Base;
using RadioTvModel.ViewModels;
using Xamarin.Forms;

namespace RadioTvModel.Views
{
    public partial class TVPlayerPage : ContentPage
    {
        private static bool isStopped = true;
        public TVPlayerPage()
        {
            InitializeComponent();
            // Each page instance gets its own new TvViewModel, which the XAML bindings read from.
            BindingContext = new TvViewModel();
        }
    }
}
