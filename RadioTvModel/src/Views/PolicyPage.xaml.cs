/*
 * Shows the privacy policy for the current language in a web view, with a spinner until a page
 * loads successfully. Reaching a URL that contains "privacy-policy-accepted" records acceptance
 * and navigates back.
 */
using RadioTvModel.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PolicyPage : ContentPage
    {
        public PolicyPage()
        {
            InitializeComponent();
            var language = TranslateService.CurrentLanguageCode;
            activityIndicator.IsRunning = true;
            activityIndicator.IsVisible = true;
            webView.Source = ApiService.urlBase + "/Home/Privacy?language=" + language;
            webView.Navigated += WebView_Navigated;
        }
        async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // A failed navigation leaves the spinner running.
            if (e.Result == WebNavigationResult.Success)
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                // Acceptance is detected only from the URL text.
                if (e.Url.Contains("privacy-policy-accepted"))
                {
                    SettingService.IsAcceptPrivacy = true;
                    await NavigationService.BackPage(true, true);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (SettingService.IsAcceptPrivacy)
            {
                NavigationService.BackPage(true, true);
            }
            // Returning true cancels the default back action, so the user cannot leave before
            // accepting.
            return true;
        }
    }
}
