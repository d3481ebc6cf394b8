/*
 * Drives the app's side menu through the Android test host and checks both what the menu shows and
 * what each entry does. Each test starts from the home screen with AppHost.Home. It selects
 * entries by setting MenuSelected or through AppHost.OpenMenu, then polls with AppHost.Until until
 * the navigation stack or the share, launcher or email fakes record the expected effect. Counts
 * taken before an action let a test inspect only the requests its own action added. Tests that
 * change installed packages or settings put them back in finally blocks, so later tests see the
 * original values.
 */
using System.Linq;
using AndroidHost;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.Views;
using Xamarin.Essentials;
using Xunit;

namespace RadioTvModel.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The package id is appended to this prefix to form the store listing URL that the share,
        /// rate and guide entries are expected to use.
        /// </summary>
        const string Store = "https://play.google.com/store/apps/details?id=";

        [Fact]
        public void TheMenuListsTheEntriesTheServerAllowsAndEachOpensItsPage()
        {
            AppHost.Home();
            var menu = AppHost.Main.MenuPageViewModel;
            // The titles are listed in screen order. The assertion keeps only the screen strings
            // found in this list and takes as many as the list holds, so other text such as the
            // notification counter is ignored while order and presence must match exactly.
            var titles = new[] { "Home", "TV", "IPTV", "Radio", "Favorite IPTV", "EPG", "Notifications", "Change Theme",
                "Change Language", "Share App", "Rate App", "Contact", "Privacy Policy" };
            // Opening the master page makes the menu visible, which puts its titles into the
            // screen text.
            App.MasterPage.IsPresented = true;
            Assert.Equal(titles, Phone.ScreenText().Where(titles.Contains).Take(titles.Length));

            // Each page is named as its entry's Pages value.
            var pushed = menu.MenuItems.Where(x => x.Page.ToString().EndsWith("Page") && x.Page != Pages.HomePage && x.Page != Pages.PolicyPage);
            // Only entries that push a page are covered here: Home is the root and Policy is
            // checked below with Back, while action entries have page names that don't end in
            // Page.
            foreach (var item in pushed.ToList())
            {
                App.MasterPage.IsPresented = true;
                menu.MenuSelected = item;
                // All three effects must hold: the top page's type name equals the entry's Pages
                // name, the selection is reset to null, and the drawer is closed.
                AppHost.Until(() => AppHost.Top.GetType().Name == item.Page.ToString() && menu.MenuSelected == null && !App.MasterPage.IsPresented);
                // Only category entries are checked: the "tv" entry must set the category view
                // model to TV and any other id to Radio.
                Assert.True(item.Page != Pages.CategoryPage || AppHost.Main.CategoryPageViewModel.Type == (item.Id == "tv" ? Types.TV : Types.Radio));

                AppHost.OpenMenu(Pages.HomePage);
                // The stack must shrink back to a single page, so each iteration starts from the
                // root.
                AppHost.Until(() => AppHost.Top is HomePage && App.Navigator.Navigation.NavigationStack.Count == 1);
            }

            AppHost.OpenMenu(Pages.PolicyPage);
            AppHost.Until(() => AppHost.Top is PolicyPage);
            // The policy page is left with the hardware back action rather than through the menu,
            // and it must land back on home.
            Phone.Back();
            AppHost.Until(() => AppHost.Top is HomePage);
        }

        [Fact]
        public void ShareSendsTheAppsStorePage()
        {
            AppHost.Home();
            // Baseline count, so the wait only ends on a request added by this action.
            var shared = Share.Requests.Count;
            AppHost.OpenMenu(Pages.ShareAction);
            AppHost.Until(() => Share.Requests.Count > shared);
            // The shared text is the app name and the URI is the store prefix plus the package id.
            Assert.Equal(("Australia TV Online", Store + "com.galrira.Australia_Tv_Online"), (Share.Requests.Last().Text, Share.Requests.Last().Uri));
        }

        [Fact]
        public void RateOpensTheAppsStorePage()
        {
            AppHost.Home();
            var opened = Launcher.Opened.Count;
            AppHost.OpenMenu(Pages.RateAction);
            AppHost.Until(() => Launcher.Opened.Count > opened);
            // Rating opens the same store listing that sharing sends.
            Assert.Equal(Store + "com.galrira.Australia_Tv_Online", Launcher.Opened.Last().ToString());
        }

        [Fact]
        public void ContactWritesToSupportWithTheVersionAndThePlayerId()
        {
            AppHost.Home();
            // Baseline count, so only the message this action sends is inspected.
            var sent = Email.Messages.Count;
            AppHost.OpenMenu(Pages.ContactAction);
            AppHost.Until(() => Email.Messages.Count > sent);
            var mail = Email.Messages.Last();
            Assert.Equal(new[] { "support@example.com" }, mail.To);
            // Body lines end with CRLF, so the version and player id each sit on their own line.
            Assert.Contains("Version: 100\r\n", mail.Body);
            Assert.Contains("PlayerId: " + NotificationService.PlayerId + "\r\n", mail.Body);
        }

        [Fact]
        public void TheGuideEntryLaunchesTheGuideAppWhenInstalledElseOpensItsStorePage()
        {
            AppHost.Home();
            // A live reference to the fake package manager's list, so adding a package here makes
            // the app treat the guide app as installed.
            var installed = AppHost.Activity.PackageManager.InstalledPackages;
            AppHost.OpenMenu(Pages.EPGAction);
            // With the guide app not installed, the entry falls back to opening its store page.
            AppHost.Until(() => Launcher.Opened.LastOrDefault()?.ToString() == Store + "com.example.epg");

            var opened = Launcher.Opened.Count;
            installed.Add("com.example.epg");
            try
            {
                AppHost.OpenMenu(Pages.EPGAction);
                AppHost.Until(() => AppHost.Activity.StartedIntents.LastOrDefault()?.Package == "com.example.epg");
                // Once the app is installed, the entry starts an intent for that package and opens
                // nothing through the launcher.
                Assert.Equal(opened, Launcher.Opened.Count);
            }
            finally
            {
                // Removing the package in finally keeps it uninstalled for later tests even if an
                // assertion fails.
                installed.Remove("com.example.epg");
            }
        }

        [Fact]
        public void TheMenuEntriesFollowTheAppTypeAndTheCategorySetting()
        {
            AppHost.Home();
            var menu = AppHost.Main.MenuPageViewModel;
            // The current settings are saved so the finally block can restore them.
            var server = (SettingService.TypeApp, SettingService.Category, SettingService.IsEPG);
            // Assigns the three settings, rebuilds the menu and returns the non-setting entries as
            // Id followed by page name; for example, id radio with CategoryPage gives
            // "radioCategoryPage".
            string Entries((Types, TypesCategory, bool) settings)
            {
                (SettingService.TypeApp, SettingService.Category, SettingService.IsEPG) = settings;
                menu.LoadMenu();
                return string.Join(", ", menu.MenuItems.Where(x => !x.IsSetting).Select(x => x.Id + x.Page));
            }
            try
            {
                // Radio without a category lists radio stations directly, while a Radio category
                // swaps in the category page. TV with the guide enabled adds the IPTV and
                // EPGAction entries. RadioTV with a Radio category gives a TV list plus a radio
                // category.
                Assert.Equal("HomePage, radioRadioTvsPage, FavoritePage, NotificationsPage", Entries((Types.Radio, TypesCategory.None, false)));
                Assert.Equal("HomePage, radioCategoryPage, FavoritePage, NotificationsPage", Entries((Types.Radio, TypesCategory.RadioTV, false)));
                Assert.Equal("HomePage, tvCategoryPage, IPTVPage, FavoritePage, EPGAction, NotificationsPage", Entries((Types.TV, TypesCategory.TV, true)));
                Assert.Equal("HomePage, tvRadioTvsPage, IPTVPage, radioCategoryPage, FavoritePage, NotificationsPage",
                    Entries((Types.RadioTV, TypesCategory.Radio, false)));
            }
            finally
            {
                // Restores the saved settings and rebuilds the menu with them.
                Entries(server);
            }
        }
    }
}
