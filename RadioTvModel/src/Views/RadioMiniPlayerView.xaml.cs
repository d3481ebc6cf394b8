/*
 * Code-behind for a Xamarin.Forms view whose content is defined in compiled XAML.
 */
using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioMiniPlayerView : ContentView
    {
        public RadioMiniPlayerView()
        {
            // Builds the XAML-declared controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
