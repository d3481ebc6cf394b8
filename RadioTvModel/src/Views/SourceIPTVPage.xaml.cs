/*
 * Content page built entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SourceIPTVPage : ContentPage
	{
		public SourceIPTVPage ()
		{
            // Creates the XAML controls; named elements stay null until this runs.
            InitializeComponent();
        }
	}
}
