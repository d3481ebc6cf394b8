/*
 * Trims the shell's tab bar, declared in XAML, to the pages that match the configured category and
 * app type.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShellPage : Shell
    {
        public ShellPage()
        {
            // This must run first, because it creates tabBar and the page fields that get removed
            // below.
            InitializeComponent();
            // RadioTV drops the search tab, while any other category keeps search and iptv but
            // drops the radio and TV tabs.
            if (SettingService.Category == TypesCategory.RadioTV)
            {
                tabBar.Items.Remove(searchPage);
                // Radio keeps radiosPage, TV keeps tvsPage and iptvPage, and any other type keeps
                // radioTvsPage.
                if (SettingService.TypeApp == Types.Radio)
                {
                    tabBar.Items.Remove(radioTvsPage);
                    tabBar.Items.Remove(tvsPage);
                    tabBar.Items.Remove(iptvPage);
                }
                else if (SettingService.TypeApp == Types.TV)
                {
                    tabBar.Items.Remove(radioTvsPage);
                    tabBar.Items.Remove(radiosPage);
                }
                else
                {
                    tabBar.Items.Remove(radiosPage);
                    tabBar.Items.Remove(tvsPage);
                    tabBar.Items.Remove(iptvPage);
                }
            }
            else
            {
                tabBar.Items.Remove(radioTvsPage);
                tabBar.Items.Remove(radiosPage);
                tabBar.Items.Remove(tvsPage);
            }
            
        }
    }
}
