/*
 * A reusable view that is itself a Grid, with its children defined entirely in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentEPGView : Grid
    {
        public CurrentEPGView()
        {
            // Builds the children declared in XAML.
            InitializeComponent();
        }
    }
}
