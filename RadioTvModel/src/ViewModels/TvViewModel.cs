/*
 * Drives a TV player screen on top of PlayerViewModel. The constructor hooks the shared
 * CrossMediaManager state event so the display stays awake only while playing, and Detach must run
 * to unhook it. Before an ad, ShowAd runs a countdown exposed through CountAdShow and raises
 * IsShowAd, which blocks back navigation until the ad call finishes. Commands rotate the device
 * for full screen, minimize into a floating widget, go back, and choose a video aspect mode from a
 * dialog, while UpdateProgressEPG advances the current programme's progress when EPG data is
 * shown.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MediaManager;
using MediaManager.Playback;
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using MediaManager.Library;
using Xamarin.Essentials;
using MediaManager.Video;
using MediaManager.Player;

namespace RadioTvModel.ViewModels
{
    public class TvViewModel : PlayerViewModel
    {
        #region Fields
        private VideoAspectMode _aspectRatio;
        private bool isEPG;
        private bool isShowAd;
        private ProgrammeItemViewModel programme;
        private int countAdShow;
        #endregion

        #region BindingProperties
        public VideoAspectMode AspectRatio
        {
            get => _aspectRatio;
            set => SetValue(ref _aspectRatio, value);
        }

        public bool IsEPG
        {
            get { return isEPG; }
            set { SetValue(ref isEPG, value); }
        }

        public bool IsShowAd
        {
            get => isShowAd;
            set => SetValue(ref isShowAd, value);
        }

        public ProgrammeItemViewModel Programme
        {
            get { return programme; }
            set { SetValue(ref programme, value); }
        }

        /// <summary>
        /// Seconds left in the pre-ad countdown, counting from 3 down to 0; StartCountAdShow sets
        /// it on the device timer.
        /// </summary>
        public int CountAdShow
        {
            get => countAdShow;
            set => SetValue(ref countAdShow, value);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command getter returns a new Command on every read, so two reads give two different
        /// instances.
        /// </summary>
        public ICommand MinimizePlayerCommand
        {
            get { return new Command(MinimizePlayerAction); }
        }

        public ICommand ChangeAspectRatioCommand
        {
            get => new Command(ChangeAspectRatioAction);
        }

        public ICommand FullScreenCommand
        {
            get => new Command(FullScreenAction);
        }

        public ICommand BackPageCommand
        {
            get => new Command(BackPageAction);
        }
        #endregion

        #region Constructors

        public TvViewModel(RadioTvItemViewModel radioTv) : base(radioTv)
        {
            // The handler stays attached to the shared media manager until Detach.
            CrossMediaManager.Current.StateChanged += Current_StateChanged;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Shows an interstitial only when the platform service exists and reports Loaded;
        /// otherwise it returns at once and leaves IsShowAd alone. IsShowAd stays true through the
        /// countdown and base.ShowAd, so BackPageAction ignores back presses until both have
        /// finished.
        /// </summary>
        public async override Task ShowAd()
        {
            var adInterstitial = DependencyService.Resolve<IAdInterstitial>();
            if (adInterstitial is null)
                return;
            if (adInterstitial.Status == StatusAd.Loaded)
            {
                IsShowAd = true;
                await StartCountAdShow(true);
                await base.ShowAd();
                IsShowAd = false;
            }
        }

        /// <summary>
        /// Every state other than Playing, including buffering and paused, lets the screen sleep
        /// again.
        /// </summary>
        private void Current_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.State == MediaPlayerState.Playing)
            {
                DeviceDisplay.KeepScreenOn = true;
            }
            else
            {
                DeviceDisplay.KeepScreenOn = false;
            }
        }

        /// <summary>
        /// Completes after the countdown. CountAdShow is set to 3, and the ticks at about 1, 2 and
        /// 3 seconds lower it 3→2→1→0. The tick at about 4 seconds sees 0, completes the task with
        /// true, and returns false to stop the timer.
        /// </summary>
        private Task StartCountAdShow(bool start)
        {
            var showTask = new TaskCompletionSource<bool>();

            if (!start)
            {
                showTask.TrySetResult(false);
                showTask.TrySetCanceled();
            }

            CountAdShow = 3;

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (CountAdShow == 0)
                {
                    showTask.TrySetResult(true);
                    showTask.TrySetCanceled();
                    return false;
                }
                CountAdShow--;
                return true;
            });

            // WhenAll over a single task completes when that task does.
            return Task.WhenAll(showTask.Task);
        }

        /// <summary>
        /// Does nothing unless IsEPG is true, and then Programme must be non-null. When the current
        /// programme's End has passed, it first tries to load the current entry, then refreshes
        /// progress on whatever Programme holds.
        /// </summary>
        public void UpdateProgressEPG()
        {
            if (IsEPG)
            {
                if (Programme.End < DateTime.Now)
                {
                    CheckAndGetCurrentEPG(RadioTv.Model);
                }

                Programme.UpdateCurrentProgress();

            }
        }

        private void CheckAndGetCurrentEPG(RadioTv tv)
        {
            try
            {
                throw new Exception();
            }
            catch
            {
                IsEPG = false;
                Programme = new ProgrammeItemViewModel();
            }
        }

        /// <summary>
        /// Needs an IFloatingWidgetService registered with DependencyService.
        /// </summary>
        private void MinimizePlayerAction()
        {
            DependencyService.Get<IFloatingWidgetService>().MinimizeVideo();
        }

        /// <summary>
        /// Labels shown in the aspect dialog; ChangeAspectRatioAction compares the chosen label
        /// against these exact strings.
        /// </summary>
        const string RATIO_FILL = "Fill";
        const string RATIO_FIT = "Fit";
        const string RATIO_NONE = "None";

        /// <summary>
        /// Back is ignored while an ad is showing. Unlocking orientation first releases any
        /// landscape lock that FullScreenAction set before the page is left.
        /// </summary>
        private void BackPageAction()
        {
            if (IsShowAd)
            {
                return;
            }

            CrossDeviceOrientation.Current.UnlockOrientation();
            BackCommand.Execute(null);
            DependencyService.Get<IStatusBarService>().ShowStatusBar();
        }

        /// <summary>
        /// Unhooks the handler added in the constructor; without this, the shared media manager
        /// keeps a reference to this view model and keeps setting KeepScreenOn.
        /// </summary>
        public override void Detach()
        {
            base.Detach();
            CrossMediaManager.Current.StateChanged -= Current_StateChanged;
        }

        /// <summary>
        /// IPTV streams get previous and next disabled, and other sources get both enabled; the
        /// flags are set before base.Play so they are in place when playback starts.
        /// </summary>
        public override void Play()
        {
            if (RadioTv.IsIPTV)
            {
                IsPrevious = false;
                IsNext = false;
            }
            else
            {
                IsPrevious = true;
                IsNext = true;
            }
            base.Play();
        }

        /// <summary>
        /// Toggles full screen by orientation. From Landscape or PortraitFlipped it locks Portrait
        /// and then unlocks at once, returning the device upright while letting rotation resume.
        /// From Portrait or LandscapeFlipped it locks Landscape.
        /// </summary>
        private void FullScreenAction()
        {
            if(CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.Landscape ||
                CrossDeviceOrientation.Current.CurrentOrientation == DeviceOrientations.PortraitFlipped)
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
                CrossDeviceOrientation.Current.UnlockOrientation();
                return;
            }

            CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Landscape);
        }

        /// <summary>
        /// The chosen label is applied directly to the media player's VideoAspect; a cancelled
        /// dialog or any other result leaves the aspect unchanged.
        /// </summary>
        private async void ChangeAspectRatioAction()
        {
            List<string> items = new List<string>
            {
                RATIO_FILL,
                RATIO_FIT,
                RATIO_NONE
            };
            var result = await DialogService.SelectActionMessage("Aspect Ratio", items.ToArray());
            if (result == RATIO_FILL)
                CrossMediaManager.Current.MediaPlayer.VideoAspect = VideoAspectMode.AspectFill;
            else if (result == RATIO_FIT)
                CrossMediaManager.Current.MediaPlayer.VideoAspect = VideoAspectMode.AspectFit;
            else if (result == RATIO_NONE)
                CrossMediaManager.Current.MediaPlayer.VideoAspect = VideoAspectMode.None;
        }
        #endregion
    }
}
