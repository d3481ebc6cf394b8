/*
 * Popup page from the Rg.Plugins.Popup library, with its layout declared in XAML and compiled at
 * build time.
 */
namespace RadioTvModel.Views.Popups
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class M3UPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public M3UPopup()
        {
            // Loads the compiled XAML layout, so it must run before the page's content is used.
            this.InitializeComponent();
        }
    }
}
