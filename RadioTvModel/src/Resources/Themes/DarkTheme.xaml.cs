/*
 * Resource dictionary for a dark theme, filled from its paired XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Resources.Themes
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DarkTheme : ResourceDictionary
  {
    public DarkTheme()
    {
      // Without this call the dictionary stays empty.
      InitializeComponent();
    }
  }
}
