/*
 * Resource dictionary for a light theme, its entries declared in paired XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Resources.Themes
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class LightTheme : ResourceDictionary
  {
    public LightTheme()
    {
      // Adds the resources declared in the XAML.
      InitializeComponent();
    }
  }
}
