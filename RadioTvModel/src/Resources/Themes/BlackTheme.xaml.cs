/*
 * Resource dictionary for a black theme, its entries defined in paired XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Resources.Themes
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class BlackTheme : ResourceDictionary
  {
    public BlackTheme()
    {
      // Loads the XAML's resources into this dictionary.
      InitializeComponent();
    }
  }
}
