/*
 * Shows the server's privacy page in a web view inside a popup, in the app's current language,
 * with a spinner running until a page finishes loading. When a successful navigation reaches a URL
 * containing "privacy-policy-accepted", it records acceptance in settings and navigates back.
 * Back-button presses and background taps do not close it.
 */
using RadioTvModel.Services;
using Rg.Plugins.Popup.Extensions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyPopup
    {

        public PolicyPopup()
        {
            InitializeComponent();

            string currentLanguageSelected = TranslateService.CurrentLanguageCode;

            activityIndicator.IsRunning = true;
            activityIndicator.IsVisible = true;
            // The language code goes in the query string so the page is served in the same
            // language as the app.
            webView.Source = ApiService.urlBase + "/Home/Privacy?language=" + currentLanguageSelected;

            webView.Navigated += WebView_Navigated;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override Task OnAppearingAnimationEndAsync()
        {
            base.OnAppearingAnimationEndAsync();
            // Content fades to full opacity over 250 ms once the popup's appearing animation ends.
            return Content.FadeTo(1, 250);
        }

        protected override Task OnDisappearingAnimationBeginAsync()
        {
            base.OnDisappearingAnimationBeginAsync();
            return Content.FadeTo(0, 250);
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // After a failed navigation the spinner keeps running and acceptance is not recorded.
            if (e.Result == WebNavigationResult.Success)
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                // This is a substring match, so it matches the marker anywhere in the URL,
                // including the query string.
                if (e.Url.Contains("privacy-policy-accepted"))
                {
                    SettingService.IsAcceptPrivacy = true;
                    await NavigationService.BackPage(true);
                }
            }
        }
    }
}
