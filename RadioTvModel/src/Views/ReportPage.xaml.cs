using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    /// <summary>
    /// Report on a station: the chosen petition, an optional description, send.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
        }
    }
}
