/*
 * Code-behind for a video player page that fades a control panel in and out over the video. Taps
 * on the player surface toggle the panel. While playback is not stopped, a one-shot timer hides
 * the panel after a few seconds. Each new timer cancels the previous one by replacing the shared
 * CancellationTokenSource, so only the latest timer acts. Player state changes set the static
 * isStopped flag, which decides whether the panel may auto-hide. Orientation changes swap the
 * full-screen icon and the status bar.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using RadioTvModel.Interfaces;
using Plugin.DeviceOrientation.Abstractions;
using MediaManager;
using RadioTvModel.ViewModels;
using Xamarin.Essentials;

namespace RadioTvModel.Views
{
    public partial class TVPlayerPage : ContentPage
    {
        /// <summary>
        /// Records whether the panel was last shown; a tap reads it to choose between showing and
        /// hiding.
        /// </summary>
        bool _IsVisiblePanel;
        bool isLoaded;
        /// <summary>
        /// Static, so it is shared by every instance of the page. It starts true, so controls stay
        /// up without auto-hide until the player reports a non-stopped state.
        /// </summary>
        private static bool isStopped = true;
        /// <summary>
        /// Source for the current hide timer; it is replaced each time a timer is restarted.
        /// </summary>
        private CancellationTokenSource cancellation = new CancellationTokenSource();
        IAdInterstitial adInterstitial;

        public TVPlayerPage()
        {
            InitializeComponent();
            LoadPage();
            adInterstitial = DependencyService.Get<IAdInterstitial>();

            var tapGestureRecognizer = new TapGestureRecognizer();
            ScreenPlayer.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Tapped += Tapgesture_Tapped;
        }

        // The shared player and orientation are followed only while this page is shown, so a page
        // left behind is not kept alive by them.
        void Player_StateChanged(object sender, MediaManager.Playback.StateChangedEventArgs e)
        {
            if (e.State == MediaManager.Player.MediaPlayerState.Stopped)
            {
                isStopped = true;
                // When playback stops, the panel appears at once with no timer, so the controls
                // stay visible.
                ShowControls(false);
            }
            else
            {
                isStopped = false;
                // Any other state restarts the 3-second hide by calling the button handler with
                // null arguments.
                TapGestureRecognizer_Tapped_Button(null, null);
            }
        }

        void Orientation_Changed(object sender, OrientationChangedEventArgs e)
        {
            if (e.Orientation == DeviceOrientations.Landscape || e.Orientation == DeviceOrientations.LandscapeFlipped)
            {
                // Only landscape clears the video margin; the portrait branch leaves the margin as
                // it is.
                videoView.Margin = new Thickness(0);
                ButtonFullScreen.Source = new FontImageSource { Color = Color.White, Glyph = "\uDB80\uDE94", FontFamily = "Icons" };
                DependencyService.Get<IStatusBarService>().HideStatusBar();
            }
            else
            {
                ButtonFullScreen.Source = new FontImageSource { Color = Color.White, Glyph = "\uDB80\uDE93", FontFamily = "Icons" };
                DependencyService.Get<IStatusBarService>().ShowStatusBar();
            }
        }

        void TapGestureRecognizer_Tapped_Button(object sender, EventArgs e)
        {
            // Cancel first, then capture the new source in a local. The callback then checks its
            // own token even after the field is reassigned by a later call.
            cancellation.Cancel();
            var cts = cancellation = new CancellationTokenSource();
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                if (cts.IsCancellationRequested) return false;

                // If playback stopped during the 3 seconds, the panel is left showing.
                if (!isStopped)
                {
                    HideControls();
                }

                // Returning false makes Device.StartTimer run the callback only once.
                return false;
            });
        }

        void Tapgesture_Tapped(object sender, EventArgs e)
        {
            Action showControlsOnTap = () =>
            {
                ShowControls();
                // Cancel any pending hide timer; the new timer keeps its own token, so only a later
                // cancel of this source stops it.
                cancellation.Cancel();
                var cts = cancellation = new CancellationTokenSource();

                Device.StartTimer(TimeSpan.FromSeconds(4), () =>
                {
                    if (cts.IsCancellationRequested) return false;
                    HideControls();

                    return false;
                });
                this._IsVisiblePanel = true;
            };

            // While stopped, a tap only shows a hidden panel without fading. A second tap does
            // nothing, so the panel cannot be hidden by tapping.
            if (isStopped)
            {
                if (!this._IsVisiblePanel)
                {
                    ShowControls(false);
                    this._IsVisiblePanel = true;
                }
            }
            else
            {
                if (!this._IsVisiblePanel)
                {
                    showControlsOnTap();
                }
                else
                {
                    HideControls();
                    // Swaps in a fresh source and cancels the old one. This stops the pending
                    // 4-second hide after the panel was hidden by hand.
                    Interlocked.Exchange(ref cancellation, new CancellationTokenSource()).Cancel();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as TvViewModel).BackPageCommand.Execute(null);

            // Returning true consumes the back press; navigation is left to the view model's
            // command.
            return true;
        }

        void LoadPage()
        {
            PanelControl.Opacity = 0;
        }

        void ShowControls(bool isAnimated = true)
        {
            // Resetting to 0 makes the fade always start from fully transparent.
            PanelControl.Opacity = 0;
            if (isAnimated)
            {
                PanelControl.FadeTo(1, 300);
            }
            else
            {
                PanelControl.Opacity = 1;
            }
            PanelControl.IsEnabled = true;
            activityIndicator.Color = Color.White;
        }

        void HideControls()
        {
            PanelControl.FadeTo(0, 300);
            this._IsVisiblePanel = false;
            // The indicator is drawn in the app's AccentColor resource while the panel is hidden,
            // and in white while it is shown.
            activityIndicator.Color = (Color)Application.Current.Resources["AccentColor"];
            PanelControl.IsEnabled = false;
        }

        protected override void OnAppearing()
        {
            CrossMediaManager.Current.StateChanged += Player_StateChanged;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged += Orientation_Changed;
            // Keep-screen-on is set from the player state at appearance only; later state changes
            // do not update it here.
            if (CrossMediaManager.Current.State == MediaManager.Player.MediaPlayerState.Playing)
            {
                DeviceDisplay.KeepScreenOn = true;
            }
            else
            {
                DeviceDisplay.KeepScreenOn = false;
            }

            // On the first appearance of this instance, a simulated tap brings the panel up.
            if (!isLoaded)
            {
                this.Tapgesture_Tapped(null, null);
                isLoaded = true;
            }

            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            CrossMediaManager.Current.StateChanged -= Player_StateChanged;
            Plugin.DeviceOrientation.CrossDeviceOrientation.Current.OrientationChanged -= Orientation_Changed;
            // Leaving the page releases keep-screen-on and restores the status bar, in case the
            // page was left in landscape.
            DeviceDisplay.KeepScreenOn = false;
            DependencyService.Get<IStatusBarService>().ShowStatusBar();

            base.OnDisappearing();
        }
    }
}
