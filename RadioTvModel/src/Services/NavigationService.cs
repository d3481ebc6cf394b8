/*
 * Turns a Pages value into one of three outcomes: a page pushed onto the navigator's stack, a page
 * pushed modally, or an action such as sharing, composing mail or opening the store listing.
 * Navigate(Pages) first closes the flyout, then picks the outcome. For some pages it also puts a
 * new view model on the shared MainViewModel before the page is constructed. The generic
 * Navigate<T> skips the push when a page of the same type is already on the chosen stack. BackPage
 * pops from whichever stack the caller names.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;

namespace RadioTvModel.Services
{
    public static class NavigationService
    {
        static MainViewModel MainViewModel => MainViewModel.GetInstance();

        public static async Task Navigate (Pages page)
        {
            // Any exception from closing the flyout is swallowed, so the switch below still runs
            // even when the master page is not set up.
            try
            {
                App.MasterPage.IsPresented = false;
            }catch { }

            // Policy, radio player, report, TV player and notification pages open modally;
            // HomePage and MainPage do not push anything; the remaining pages are pushed onto the
            // regular stack.
            switch (page)
            {
                case Pages.PolicyPage:
                    await Navigate(new PolicyPage(), isModal: true);
                    break;
                case Pages.HomePage:
                    // HomePage is reached by popping back to the root page, not by pushing a new
                    // one.
                    await App.Navigator.Navigation.PopToRootAsync();
                    break;
                case Pages.IPTVPage:
                    await Navigate(new IPTVPage(), isModal: false);
                    break;
                case Pages.CategoryPage:
                    await Navigate(new CategoryPage(), isModal: false);
                    break;
                case Pages.MainPage:
                    // MainPage replaces the application's root page with a new MasterPage, so the
                    // existing navigation stacks are discarded rather than added to.
                    Application.Current.MainPage = new MasterPage();
                    break;
                case Pages.RadioPlayerPage:
                    await Navigate(new RadioPlayerPage(), isModal: true);
                    break;
                case Pages.ThemePage:
                    // A new view model is assigned on every visit, so the page never reuses an
                    // instance from an earlier visit.
                    MainViewModel.ThemePageViewModel = new ThemePageViewModel();
                    await Navigate(new ThemePage(),  isModal: false);
                    break;
                case Pages.LanguagePage:
                    MainViewModel.LanguagePageViewModel = new LanguagePageViewModel();
                    await Navigate(new LanguagePage(), isModal: false);
                    break;
                case Pages.RadioTvsPage:
                    await Navigate(new RadioTvsPage(), isModal: false);
                    break;
                case Pages.ReportPage:
                    await Navigate(new ReportPage(), isModal: true);
                    break;
                case Pages.ShareAction:
                    // On platforms where GetUrlStoreApp returns an empty string, the share request
                    // carries that empty Uri along with the translated title and app name.
                    var request = new ShareTextRequest
                    {
                        Title = TranslateService.Translator("Dialog_Text_Share_App"),
                        Text = AppService.AppName,
                        Uri = RadioTvService.GetUrlStoreApp(AppService.PackNameApp)
                    };
                    await Share.RequestAsync(request);
                    break;
                case Pages.ContactAction:
                    // SendEmail and RateApp are async void, so Navigate returns without waiting
                    // for the mail composer or launcher, and their exceptions do not reach the
                    // caller.
                    SendEmail();
                    break;
                case Pages.RateAction:
                    RateApp();
                    break;
                case Pages.TVPlayerPage:
                    await Navigate(new TVPlayerPage(), isModal: true);
                    break;
                case Pages.FavoritePage:
                    await Navigate(new FavoritePage(), isModal: false);
                    break;
                case Pages.CustomChannelPage:
                    await Navigate(new CustomChannelPage(), isModal: false);
                    break;
                case Pages.M3UPage:
                    await Navigate(new M3UPage(), isModal: false);
                    break;
                case Pages.NotificationsPage:
                    MainViewModel.NotificationsPageViewModel = new NotificationsPageViewModel();
                    await Navigate(new NotificationsPage(), isModal: false);
                    break;
                case Pages.NotificationPage:
                    await Navigate(new NotificationPage(), isModal: true);
                    break;
                case Pages.GroupsIPTVPage:
                    await Navigate(new GroupsIPTVPage(), isModal: false);
                    break;
                case Pages.ChannelsPage:
                    await Navigate(new ChannelsPage(), isModal: false);
                    break;
                case Pages.SourceIPTVPage:
                    await Navigate(new SourceIPTVPage(), isModal: false);
                    break;
            }
        }

        /// <summary>
        /// The body gets a header with app name, version and push player ID only when
        /// SettingService.User is set; otherwise the mail opens with an empty body.
        /// FeatureNotSupportedException and every other exception are swallowed, so a device
        /// without mail support simply shows nothing.
        /// </summary>
        static async void SendEmail()
        {
            try
            {
                string body = string.Empty;
                if (SettingService.User != null)
                {
                    // The player ID is awaited inside the string, so building the body waits for
                    // the push library to report its IDs.
                    body = $"- - - {TranslateService.Translator("Dialog_Text_Message14")} - - -\r\n\r\nApp: {AppService.AppName}\r\nVersion: {App.GetVersionApp()}" +
                    $"\r\nPlayerId: {await NotificationService.GetPlayerId()}\r\n- - - - - - - - - - - - - - - - - - - - - - - - - - - -\r\n\r\n";
                }
                await Email.ComposeAsync(new EmailMessage { Body = body, Subject = "", To = new System.Collections.Generic.List<string> { "support@example.com" } });
            }
            catch (FeatureNotSupportedException) {}
            catch (Exception) {}
        }

        /// <summary>
        /// Off Android the store URL is empty and there is no store page to open.
        /// </summary>
        static async void RateApp()
        {
            string url = RadioTvService.GetUrlStoreApp(AppService.PackNameApp);
            // TryOpenAsync reports failure through its bool result instead of throwing; that
            // result is not checked here.
            if (!string.IsNullOrEmpty(url))
                await Launcher.TryOpenAsync(new Uri(url));
        }

        /// <summary>
        /// T is inferred from the argument's static type, which is the concrete page class at every
        /// call above. For example, requesting ThemePage while a ThemePage is already on the stack
        /// does nothing, and the newly built page is dropped.
        /// </summary>
        static async Task Navigate<T>(T page, bool isModal=false, bool animate=true) where T : Page
        {
            if (!isModal)
            {
                // Non-modal requests only look at NavigationStack and modal ones only at
                // ModalStack, so a page on one stack does not block a push onto the other.
                if (App.Navigator.Navigation.NavigationStack.FirstOrDefault(x => x is T) == null)
                    await App.Navigator?.PushAsync(page, animate);
            }
            else
            {
                if (App.Navigator.Navigation.ModalStack.FirstOrDefault(x => x is T) == null)
                    await App.Navigator?.Navigation.PushModalAsync(page, animate);
            }
        }

        /// <summary>
        /// The caller must pass isModal true for pages that were opened modally, such as the player
        /// pages, because the modal and regular stacks are popped separately.
        /// </summary>
        internal static async Task BackPage(bool isModal=false, bool animate=true)
        {
            if (isModal)
                await App.Navigator?.Navigation.PopModalAsync(animate);
            else
                await App.Navigator?.PopAsync(animate);
        }
    }
}
