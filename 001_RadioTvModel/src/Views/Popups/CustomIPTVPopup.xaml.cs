using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomIPTVPopup : PopupPage
    {
        /// <summary>
        /// Binding context comes from the Locator resource in XAML, so the constructor sets none.
        /// </summary>
        public CustomIPTVPopup()
        {
            InitializeComponent();
        }
    }
}
