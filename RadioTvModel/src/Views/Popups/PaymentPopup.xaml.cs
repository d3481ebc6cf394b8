/*
 * Shows the server's payment page inside a popup web view and hides the spinner once a page loads.
 * When a load lands on a payment-success path on the same scheme and host as the API base, it
 * notifies the menu view model. Closing the popup clears the menu's loading flag.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Xamarin.Essentials;
using RadioTvModel.ViewModels;
using RadioTvModel.Services;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using RadioTvModel.Models;
using System.Net.Mime;

namespace RadioTvModel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPopup : PopupPage
    {
        public PaymentPopup()
        {       
            InitializeComponent();
            activityIndicator.IsRunning = true;
            activityIndicator.IsVisible = true;
            webView.Source = ApiService.urlBase + "/Home/Payment?playerId="+ NotificationService.PlayerId+ "&dataBase=db_jalletia";
            webView.Navigated += WebView_Navigated;          
        }

        private async void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Failed loads leave the spinner running, while any successful load hides it, even a
            // page that is not the success page.
            if (e.Result == WebNavigationResult.Success)
            {
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                // Relative or malformed URLs fail to parse here and are ignored.
                if (Uri.TryCreate(e.Url, UriKind.Absolute, out var url) && IsPaymentSuccessUrl(url))
                {                    
                    MainViewModel.GetInstance().MenuPageViewModel.PaymentResult();
                } 
            }
        }

        private static bool IsPaymentSuccessUrl(Uri url)
        {
            return Uri.TryCreate(ApiService.urlBase, UriKind.Absolute, out var baseUri)
                && string.Equals(url.Scheme, baseUri.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(url.Host, baseUri.Host, StringComparison.OrdinalIgnoreCase)
                && url.AbsolutePath.Contains("/payment-success");
        }
       
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs however the popup closes, so the menu's loading state is reset.
            MainViewModel.GetInstance().MenuPageViewModel.IsLoading = false;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            await NavigationService.BackPage(true) ;
        }
    }
}
