/*
 * Code-behind for a content page whose layout comes from XAML compiled at build time.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImportIPTVPage : ContentPage
	{
		public ImportIPTVPage ()
		{
			// Builds the page content defined in its XAML.
			InitializeComponent ();
		}
	}
}
