/*
 * Plays one radio or TV station through the shared cross-platform media manager and handles moving
 * through a station group, mute, the sleep timer, reporting, sharing and recording. Player state
 * events from the media manager set IsPlaying and IsLoading. Play reads IsPlaying to decide
 * whether to start a stream or stop the current one. A Failed state shows a single error dialog
 * and then stops playback. Setting IndexRadioTvGroupSelected, either directly or through the
 * Next/Previous command, clamps the index, swaps the selected item, updates the arrow flags and
 * restarts playback. The sleep timer and alarm flag are kept on the MainViewModel singleton, and
 * the handlers attached in the constructor stay on the media manager until Detach runs.
 */
using MediaManager;
using MediaManager.Library;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Video;
using MediaManager.Volume;
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Timers;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace RadioTvModel.ViewModels
{
    public class PlayerViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Guard so that a burst of Failed states shows only one error dialog at a time; it is
        /// cleared when the dialog closes. Shared, as every player view model made hears the states.
        /// </summary>
        private static bool IsShowMessageError;

        private RadioTvItemViewModel _radioTv;
        public RadioTvItemViewModel RadioTv
        {
            get { return _radioTv; }
            set { SetValue(ref _radioTv, value); }
        }

        private bool _isPlaying;
        private bool _mutedIcon;
        /// <summary>
        /// Starts at int.MinValue, which no clamped index can equal, so the first assignment always
        /// gets past the setter's comparison.
        /// </summary>
        private int indexRadioTvGroupSelected = int.MinValue;
        private ObservableCollection<RadioTvItemViewModel> groupRadioTv;
        private bool isPrevious;
        private bool isNext;

        /// <summary>
        /// Replaced by Play each time a stream is started.
        /// </summary>
        public IMediaItem CurrentMediaFile { get; set; }

        internal IMediaManager PlayerService { get; set; }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set { SetValue(ref _isPlaying, value); }
        }

        public int MaxVolume
        {
            // Read live from the media manager on every get, with no cached copy and no change
            // notification of its own.
            get { return PlayerService.Volume.MaxVolume; }
        }

        public int CurrentVolume
        {
            get { return PlayerService.Volume.CurrentVolume; }
            set
            {
                // Writes straight to the media manager's volume; the VolumeChanged handler then
                // brings MutedIcon up to date.
                PlayerService.Volume.CurrentVolume = value;
                OnPropertyChanged(nameof(CurrentVolume));
            }
        }

        public bool MutedIcon
        {
            get { return _mutedIcon; }
            set { SetValue(ref _mutedIcon, value); }
        }

        public int IndexRadioTvGroupSelected
        {
            get
            {
                return indexRadioTvGroupSelected;
            }
            set
            {
                //Prevenir out of rang
                int index = CheckChangeIndex(value);
                // A step back from the first item (clamped up to it) reloads it; any other index only
                // acts when it differs from the current one (the first one set always does), which
                // stops Next at the last item, and the carousel writing the index back, from
                // restarting the same station.
                if (value < index || index != indexRadioTvGroupSelected)
                {
                    SetValue(ref indexRadioTvGroupSelected, index);
                    ChangeRadioTvIndex(index);
                }
            }
        }

        public ObservableCollection<RadioTvItemViewModel> GroupRadioTv
        {
            get
            {
                return groupRadioTv;
            }
            set
            {
                SetValue(ref groupRadioTv, value);
            }
        }

        public bool IsPrevious
        {
            get
            {
                return isPrevious;
            }
            set
            {
                SetValue(ref isPrevious, value);
            }
        }

        public bool IsNext
        {
            get
            {
                return isNext;
            }
            set
            {
                SetValue(ref isNext, value);
            }
        }

        public bool IsAlarm
        {
            get
            {
                // Kept on the MainViewModel instance, so any player view model created later reads
                // and writes the same flag.
                return MainViewModel.GetInstance().IsAlarm;
            }
            set
            {
                MainViewModel.GetInstance().IsAlarm = value;
                OnPropertyChanged(nameof(IsAlarm));
            }
        }

        private Timer Timer
        {
            get
            {
                // Also held on MainViewModel. AlarmAction treats a non-null value as a sleep timer
                // that is already set.
                return MainViewModel.GetInstance().Timer;
            }
            set
            {
                MainViewModel.GetInstance().Timer = value;
            }
        }

        /// <summary>
        /// Set by Play once a URL is chosen and cleared at the start of each new Play. ShareAction
        /// reads it with ?. for IPTV items.
        /// </summary>
        public Url CurrentUrl { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Handlers are attached to the shared media manager each time a player view is created;
        /// Detach removes them once MainViewModel no longer holds this view as the current player.
        /// </summary>
        public PlayerViewModel(RadioTvItemViewModel radioTv)
        {
            RadioTv = radioTv;
            PlayerService = CrossMediaManager.Current;
            GroupRadioTv = new ObservableCollection<RadioTvItemViewModel>();
            // These settings go on the shared media manager, so they apply to all playback and not
            // only to this view.
            PlayerService.KeepScreenOn = true;
            PlayerService.MediaPlayer.AutoAttachVideoView = true;
            CrossMediaManager.Current.MediaPlayer.VideoAspect = VideoAspectMode.AspectFit;
            PlayerService.StateChanged += PlayerService_StateChanged;
            PlayerService.Volume.VolumeChanged += Volume_VolumeChanged;
            // Seeds the icon from the current mute state, because VolumeChanged reports only later
            // changes.
            MutedIcon = PlayerService.Volume.Muted;
        }

        #endregion

        #region Events

        private void Volume_VolumeChanged(object sender, VolumeChangedEventArgs e)
        {
            // A volume of zero also shows the muted icon, even when the Muted flag is false.
            if (e.NewVolume == 0 || e.Muted)
            {
                MutedIcon = true;
            }
            else
            {
                MutedIcon = false;
            }
        }

        private void PlayerService_StateChanged(object sender, StateChangedEventArgs e)
        {
            // Loading and Buffering both count as loading. Stopped and Paused clear both flags,
            // and Play relies on that to take its start branch on the next call.
            switch (e.State)
            {
                case MediaPlayerState.Stopped:
                    //Stopped
                    IsPlaying = false;
                    IsLoading = false;
                    break;
                case MediaPlayerState.Loading:
                    //Loading
                    IsPlaying = false;
                    IsLoading = true;

                    break;
                case MediaPlayerState.Buffering:
                    //Buffering 
                    IsPlaying = false;
                    IsLoading = true;

                    break;
                case MediaPlayerState.Playing:
                    //Playing
                    IsPlaying = true;
                    IsLoading = false;

                    break;
                // Paused clears IsPlaying, so a later Play call starts the stream again.
                case MediaPlayerState.Paused:
                    //Pause 
                    IsPlaying = false;
                    IsLoading = false;

                    break;
                case MediaPlayerState.Failed:
                    IsPlaying = false;
                    IsLoading = false;
                    // Both getters build a new Command. Execute returns at the dialog's first
                    // await, so the stop begins while the error dialog is still waiting.
                    ShowErrorCommand.Execute(null);
                    StopCommand.Execute(null);
                    break;
                default: break;
            }
        }

        #endregion

        #region Commands

        public ICommand OpenPlayerCommand
        {
            // A new Command is built on every get. Types other than "radio" and "tv" do nothing.
            get { return new Command(async () =>
               {
                   if (RadioTv.Model.Type == "radio")
                   {
                       await NavigationService.Navigate(Pages.RadioPlayerPage);
                   }
                   else if (RadioTv.Model.Type == "tv")
                   {
                       await NavigationService.Navigate(Pages.TVPlayerPage);
                   }
               });
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return new Command(async () =>
                {

                    await NavigationService.BackPage(true, true);
                }
                );
            }
        }

        public ICommand PlayCommand
        {
            get
            {
                // Play either starts or stops depending on IsPlaying, so this one command works as
                // the play/stop toggle.
                return new Command(() => Play());
            }
        }

        public ICommand MuteCommand
        {
            get
            {
                return new Command(() => Mute());
            }
        }

        public ICommand ReportCommand
        {
            get
            {
                return new Command(() => ReportAction());
            }
        }

        public ICommand ShareCommand
        {
            get
            {
                return new Command(() => ShareAction());
            }
        }

        public ICommand RecordingCommand
        {
            get
            {
                return new Command(() => RecordingAction());
            }
        }

        public ICommand AlarmCommand
        {
            get
            {
                return new Command(() => AlarmAction());
            }
        }

        public ICommand ShowErrorCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (!IsShowMessageError)
                    {
                        IsShowMessageError = true;
                        // The flag is set before the 500 ms wait, so Failed states that arrive
                        // during the wait or while the dialog is open are dropped.
                        await Task.Delay(500);
                        await DialogService.ShowMessage(TranslateService.Translator("Dialog_Title_Error"), TranslateService.Translator("Dialog_Text_Message9"));
                        IsShowMessageError = false;
                    }
                });
            }
        }

        private ICommand StopCommand
        {
            get
            {
                // Private; run from the Failed state and from CloseAction.
                return new Command(async () => await StopAction());
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return new Command(() => CloseAction());
            }
        }

        public ICommand ChangeRadioTvCommand
        {
            get { return new Command<string>(ActionChangeRadioTv); }
        }

        public ICommand CastCommand
        {
            get
            {
                return new Command(() => CastAction());
            }
        }

        #endregion

        #region Methods


        private async void CastAction()
        {

        }

        private async Task StopAction()
        {
            // Uses CrossMediaManager.Current, the same instance the constructor stored in
            // PlayerService.
            await CrossMediaManager.Current.Stop();
        }

        /// <summary>
        /// For a group of 3: -1 becomes 0, 3 becomes 2 and 1 stays 1. For an empty group any value
        /// from 0 up returns -1; ChangeRadioTvIndex does not use that as an index because it checks
        /// Count first.
        /// </summary>
        private int CheckChangeIndex(int index)
        {
            //Prevenir out of rang
            if (index < 0)
            {
                return 0;
            }
            else if (index >= GroupRadioTv.Count)
            {
                return GroupRadioTv.Count - 1;
            }
            else
            {
                return index;
            }
        }

        private void ChangeRadioTvIndex(int index)
        {
            if (GroupRadioTv != null)
            {
                if (GroupRadioTv.Count > 0)
                {
                    IsLoading = true;

                    RadioTvItemViewModel NewRadioTvSelected = GroupRadioTv[index];

                    // Moves the selection highlight from the old item to the new one before
                    // RadioTv is replaced, so exactly one item in the group shows as selected.
                    RadioTv.IsSelected = false;
                    NewRadioTvSelected.IsSelected = true;
                    RadioTv = NewRadioTvSelected;

                    CheckChangeRadioTv(index);
                    MainViewModel.GetInstance().UpdateRadioTvSelected(RadioTv);
                }
            }
            // Clearing IsPlaying makes Play take its start branch. That branch stops the current
            // stream and starts the new station, and it runs even when the group is empty.
            IsPlaying = false;
            Play();
        }

        /// <summary>
        /// Keeps the arrows in step with the position. For a group of 5, index 0 gives only Next,
        /// index 4 only Previous, and 2 both; a group of one gives neither.
        /// </summary>
        private void CheckChangeRadioTv(int index)
        {

            // The first-index check comes first, so a one-item group, where index 0 is also the
            // last index, gets no arrows.
            if (index == 0)
            {
                IsPrevious = false;
                IsNext = GroupRadioTv.Count > 1;
            }
            else if (index == GroupRadioTv.Count - 1)
            {
                IsPrevious = true;
                IsNext = false;
            }
            else
            {
                IsPrevious = true;
                IsNext = true;
            }
        }

        /// <summary>
        /// Both operators go through the clamping setter. In a group of 5 at index 4, Next sets 5,
        /// which clamps to 4 and does nothing. At index 0, Previous sets -1, which clamps to 0 and
        /// reloads the first station.
        /// </summary>
        private void ActionChangeRadioTv(string action)
        {
            if (action == "Next")
            {
                IndexRadioTvGroupSelected++;
            }
            else if (action == "Previous")
            {
                IndexRadioTvGroupSelected--;
            }
        }

        private void CloseAction()
        {
            // The current player is cleared first, and the stream is stopped after that.
            MainViewModel.GetInstance().CurrentPlayerView = null;
            StopCommand.Execute(null);
        }

        private async void AlarmAction()
        {
            // Either an alarm flag or an existing timer counts as an active alarm. The user must
            // confirm before it is cancelled, and declining leaves it running.
            if (IsAlarm || Timer != null)
            {
                if (!await DialogService.ShowConfirmationMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message133")))
                {
                    return;
                }

                // The timer is disabled, stopped, disposed and set to null, so its Elapsed handler
                // cannot end the process later.
                Timer.Enabled = false;
                Timer.Stop();
                Timer.Dispose();
                Timer = null;
                IsAlarm = false;
            }
            else
            {
                // The position of each option carries its meaning: 0 asks for a custom number of
                // minutes, 1 to 4 map to 5, 15, 30 and 45 minutes, and 5 to 7 map to 60, 120 and
                // 300 minutes. The chosen text is matched back against these translated strings.
                string[] options = new string[]
                {
                      TranslateService.Translator("Dialog_Text_Custom"),
                      TranslateService.Translator("Dialog_Text_5Min"),
                     TranslateService.Translator("Dialog_Text_15Min"),
                     TranslateService.Translator("Dialog_Text_30Min"),
                     TranslateService.Translator("Dialog_Text_45Min"),
                     TranslateService.Translator("Dialog_Text_1Hor"),
                     TranslateService.Translator("Dialog_Text_2Hor"),
                     TranslateService.Translator("Dialog_Text_Hor5"),
                };



                string action = await DialogService.SelectActionMessage(TranslateService.Translator("Dialog_Text_Sleep"), options);
                // Dismissing the picker returns an empty value, and then no timer is created.
                if (string.IsNullOrWhiteSpace(action))
                {
                    return;
                }



                if (action == options[0])
                {
                    string result = await DialogService.ShowPromptMessage(TranslateService.Translator("Dialog_Text_Sleep"), TranslateService.Translator("Dialog_Text_Message131"), null, "", "", Keyboard.Numeric);

                    int minuts;
                    // An empty entry cancels quietly. Text that is not a number, zero or a
                    // negative number gets an error dialog instead.
                    if (string.IsNullOrWhiteSpace(result))
                        return;
                    else if (!int.TryParse(result, out minuts) || minuts <= 0 || minuts > int.MaxValue / 60000)
                    {
                        await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message132"));
                        return;
                    }

                    SetAlarmSleep(minuts);
                }
                else if (action == options[5] || action == options[6] || action == options[7])
                {
                    if (action == options[5])
                    {
                        SetAlarmSleep(60);
                    }
                    else if (action == options[6])
                    {
                        SetAlarmSleep(120);
                    }
                    else if (action == options[7])
                    {
                        SetAlarmSleep(300);
                    }
                    else
                    {
                        return;
                    }

                }
                else if (action == options[1])
                {
                    SetAlarmSleep(5);
                }
                else if (action == options[2])
                {
                    SetAlarmSleep(15);
                }
                else if (action == options[3])
                {
                    SetAlarmSleep(30);
                }
                else if (action == options[4])
                {
                    SetAlarmSleep(45);
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sleep timer that ends the whole process once after the given minutes. For example 45
        /// gives 60000 * 45 = 2,700,000 ms. AlarmAction refuses more than 35,791 minutes, where the
        /// int product would overflow.
        /// </summary>
        private void SetAlarmSleep(int minutes)
        {
            Timer = new Timer(60000 * minutes);
            Timer.AutoReset = false;
            Timer.Elapsed += (sender, e) =>
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            };
            Timer.Enabled = true;
            IsAlarm = true;
        }

        private async void RecordingAction()
        {
            // Asks the recorder service each time whether it is recording, so the same command
            // starts or stops recording.
            if (!DependencyService.Get<IRecorderService>().IsRecording)
            {
                await DependencyService.Get<IRecorderService>().StartRecording();
            }
            else
            {
                await DependencyService.Get<IRecorderService>().StopRecording();
            }
        }

        public virtual async void Play()
        {
            // IsPlaying is kept up to date by StateChanged, so a playing stream takes the else
            // branch and is stopped.
            if (!IsPlaying)
            {
                IsLoading = true;
                // Any current stream is stopped, and the code waits one second before choosing and
                // starting the next one.
                await CrossMediaManager.Current.Stop();
                await Task.Delay(1000);
                CurrentUrl = null;
                // A station with one URL plays it directly. With several, the user picks a
                // numbered label. For 3 URLs, picking the label ending in 2 gives IndexOf 1, so
                // Urls[1] is played. Dismissing the picker clears loading and returns without
                // playing.
                if (RadioTv.Model.Urls.Count() == 1)
                {
                    CurrentUrl = RadioTv.Model.Urls.FirstOrDefault();
                }
                else
                {
                    List<string> options = new List<string>();
                    for (int i = 1; i <= RadioTv.Model.Urls.Count(); i++)
                    {
                        options.Add($"{TranslateService.Translator("Dialog_Text_Message140")} {i}");
                    }

                    string result = await DialogService.SelectActionMessage(RadioTv.Model.Name, options.ToArray());

                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        CurrentUrl = RadioTv.Model.Urls[options.IndexOf(result)];
                    }
                    else
                    {
                        IsLoading = false;
                        return;
                    }
                }

                // Every item is built as a live remote stream with metadata extraction turned off.
                // Its media type comes from GetMediaType.
                CurrentMediaFile = new MediaItem(CurrentUrl.Source)
                {
                    DisplaySubtitle = RadioTv.Model.Name,
                    Title = RadioTv.Model.Channel,
                    IsMetadataExtracted = false,
                    MediaLocation = MediaLocation.Remote,
                    ImageUri = RadioTv.Model.Picture,
                    DisplayImageUri = RadioTv.Model.Picture,
                    AlbumImageUri = RadioTv.Model.Picture,
                    MediaType = GetMediaType(RadioTv.Model.Type, CurrentUrl.Type),
                    IsLive = true
                };

                // The interstitial check runs only when the station differs from the last one
                // played, or for IPTV. Because LastRadioTvId is updated right after, replaying the
                // same non-IPTV station skips the check.
                if (RadioTvService.LastRadioTvId != RadioTv.Model.Id || RadioTv.IsIPTV)
                {

                    await MainViewModel.GetInstance().CheckCountInterstitial();
                }
                RadioTvService.LastRadioTvId = RadioTv.Model.Id;
                await PlayerService.Play(CurrentMediaFile);
                // The tuning update happens only when a station group has been filled; the
                // constructor leaves the group empty.
                if (GroupRadioTv != null && GroupRadioTv.Count > 0)
                {
                    RadioTvService.UpdateTuningRadioTv(RadioTv.Model);
                }
            }
            else
            {
                // The else branch pauses and then stops the stream; the Stopped state event then
                // clears IsPlaying.
                await PlayerService.Pause();
                await PlayerService.Stop();
            }
        }

        /// <summary>
        /// The stream type takes priority over the item type. A "tv" item with an Hls URL gives
        /// Hls. Only Default falls back to the item type: "tv" gives Video, "radio" gives Audio and
        /// anything else gives Default.
        /// </summary>
        private MediaType GetMediaType(string type, TypesMedia typeMedia)
        {
            MediaType mediaType;

            switch (typeMedia)
            {
                case TypesMedia.Default:
                    if (type == "tv")
                    {
                        mediaType = MediaType.Video;
                    }
                    else if (type == "radio")
                    {
                        mediaType = MediaType.Audio;
                    }
                    else
                    {
                        mediaType = MediaType.Default;
                    }
                    break;
                case TypesMedia.Hls:
                    mediaType = MediaType.Hls;
                    break;
                case TypesMedia.Dash:
                    mediaType = MediaType.Dash;
                    break;
                case TypesMedia.Smooth:
                    mediaType = MediaType.SmoothStreaming;
                    break;
                default:
                    mediaType = MediaType.Default;
                    break;
            }


            return mediaType;
        }

        private void Mute()
        {
            // Only the media manager's mute flag is flipped here; MutedIcon follows through the
            // VolumeChanged handler.
            if (PlayerService.Volume.Muted)
            {
                PlayerService.Volume.Muted = false;
            }
            else
            {
                PlayerService.Volume.Muted = true;
            }
        }

        private async void ReportAction()
        {
            // Notificar
            string copyright = TranslateService.Translator("Dialog_Text_Item3");
            string[] options = new string[]{
                 TranslateService.Translator("Dialog_Text_Item1"),
                 copyright,
                 TranslateService.Translator("Dialog_Text_Item2"),
                 TranslateService.Translator("Dialog_Text_Item4")};

            string action = await DialogService.SelectActionMessage(TranslateService.Translator("Page_Title_Report"), options);

            if (string.IsNullOrWhiteSpace(action))
            {
                return;
            }
            else if (action == copyright)
            {
                try
                {

                    string body = string.Empty;

                    // Station and app details are added to the body only when a user is set;
                    // otherwise the email body is empty.
                    if (SettingService.User != null)
                    {
                        body = $"- - - {TranslateService.Translator("Dialog_Text_Message14")} - - -\r\n\r\n" +
                            $"App: {AppService.AppName}\r\n" +
                            $"{RadioTv.Model.Type.ToUpper()}: {RadioTv.Model.Name}\r\n" +
                            $"Version: {App.GetVersionApp()}\r\n" +
                            $"PlayerId: {await NotificationService.GetPlayerId()}\r\n" +
                            "- - - - - - - - - - - - - - - - - - - - - - - - - - - -\r\n\r\n";
                    }

                    await Email.ComposeAsync(new EmailMessage
                    {
                        Subject = "Ⓒ " + TranslateService.Translator("Dialog_Text_Item3") + " Ⓒ",
                        Body = body,
                        To = new List<string> { "support@radiotv.example" }
                    });
                }
                catch (FeatureNotSupportedException)
                {
                }
                catch (Exception)
                {
                }

                return;
            }

            // The model and the chosen reason are stored on MainViewModel before navigating.
            MainViewModel.GetInstance().ReportPageViewModel = new ReportPageViewModel()
            {
                RadioTv = RadioTv.Model,
                SelectedPetition = action
            };

            await NavigationService.Navigate(Pages.ReportPage);
        }

        private async void ShareAction()
        {
            // IPTV items share the stream URL, which is null if nothing has been played. Other
            // items share the name, a message and a fixed app listing link.
            if (RadioTv.IsIPTV)
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Title = RadioTv.Model.Type == "radio" ? TranslateService.Translator("Dialog_Text_Share_Radio") : TranslateService.Translator("Dialog_Text_Share_Tv"),
                    Text = RadioTv.Model.Name,
                    Uri = CurrentUrl?.Source
                });
            }
            else
            {
                await Share.RequestAsync(new ShareTextRequest
                {
                    Title = RadioTv.Model.Type == "radio" ? TranslateService.Translator("Dialog_Text_Share_Radio") : TranslateService.Translator("Dialog_Text_Share_Tv"),
                    Text = RadioTv.Model.Name + Environment.NewLine + Environment.NewLine + TranslateService.Translator("Dialog_Text_Message102") + Environment.NewLine,
                    Uri = "https://play.google.com/store/apps/details?id=com.galrira.Australia_Tv_Online"
                });
            }
        }
        #endregion

        #region Virtual
        public virtual async Task ShowAd()
        {
            var AdService = DependencyService.Resolve<IAdInterstitial>();
            // When no ad service is registered the method returns, and the interstitial counter is
            // left unchanged.
            if (AdService == null)
            {
                return;
            }

            await AdService.ShowAd();
            // The counter is updated only after the ad call has finished.
            MainViewModel.GetInstance().SetCountInterstitial();
        }

        public virtual void Detach()
        {
            // Both handlers are removed so that the shared media manager stops updating this
            // instance.
            PlayerService.StateChanged -= PlayerService_StateChanged;
            PlayerService.Volume.VolumeChanged -= Volume_VolumeChanged;
        }
        #endregion
    }
}
