/*
 * Code-behind for a Xamarin.Forms page whose content is declared in build-time compiled XAML.
 */
using RadioTvModel.Converters;
using RadioTvModel.Libs;
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPage : ContentPage
	{
		public MenuPage()
		{
			// Builds the XAML-declared controls; they cannot be used before this runs.
			InitializeComponent();
		}
	}
}
