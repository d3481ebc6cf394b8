/*
 * Code-behind for a popup page that only loads its compiled XAML layout and holds no logic of its
 * own.
 */
using Plugin.DeviceOrientation;
using Rg.Plugins.Popup.Pages;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views.Popups
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProgrammePopup : PopupPage
	{
		public ProgrammePopup ()
		{
			InitializeComponent ();
		
		}


    }
}
