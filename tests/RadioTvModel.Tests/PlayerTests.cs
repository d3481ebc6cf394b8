/*
 * Drives the app's radio and TV players through their view models and commands, as a user would,
 * and checks the shared media player, the Android window, the screen text and the dialog lines the
 * phone stub logs. Home, OpenRadio and OpenTv navigate to a station and return its player's view
 * model, Playing waits for the stream to start (or to fail with an error alert), and Step presses
 * Next or Previous and waits on the station reached. Dialogs are answered from Phone.Answers, so
 * an answer has to be queued before the command that asks. All tests share one app host and one
 * media player, which is why each test ends with its station playing and Dispose clears what its
 * plays recorded.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using AndroidHost;
using MediaManager;
using MediaManager.Player;
using MediaManager.Video;
using Newtonsoft.Json.Linq;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using RadioTvModel.Stubs;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it after that test, so ForgetRecents
    /// runs after every test here, whether it passed or failed.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        public void Dispose() => ForgetRecents();

        // The TVs played would show in Recent on any later home load; other tests expect the first start's rows. A play
        // records its station (and stamps its model) just after it starts.
        internal static void ForgetRecents()
        {
            // The pause lets the last play's recording land first, so the clearing below is not
            // undone by it.
            System.Threading.Thread.Sleep(300);
            // Clears the played stamp held in memory on every station model; the stored recents
            // are deleted on the next line.
            Main.RadioTvs.ForEach(x => x.Model.PlayedDate = null);
            // A null answer from the data service is taken as an empty list, so nothing is
            // deleted.
            Array.ForEach(Services.DataService.GetRecentRadioTvIds() ?? new int[0], x => Services.DataService.DeleteRadioTv(x));
        }

        internal static MainViewModel Main => AppHost.Main;

        internal static IMediaManager Player => CrossMediaManager.Current;

        /// <summary>
        /// Cast to the concrete stub so tests can read its Shown count and Status, which the
        /// interface does not need to offer.
        /// </summary>
        internal static AdInterstitial Interstitial => (AdInterstitial)DependencyService.Get<Interfaces.IAdInterstitial>();

        // Home, with the mini player closed as a user closes it.
        internal static void Home()
        {
            AppHost.Home();
            // Null-conditional, so it does nothing when no station has become the current player.
            Main.CurrentPlayerView?.CloseCommand.Execute(null);
        }

        // Menu Radio, the radio's category, a tap on the radio; link answers the choice of URL.
        internal static PlayerViewModel OpenRadio(int id, string link = null)
        {
            Main.MenuPageViewModel.MenuItems.First(x => x.Id == "radio").NavigateCommand.Execute(null);
            // The category list has to have loaded before a category can be looked up in it.
            AppHost.Until(() => Main.CategoryPageViewModel?.IsLoaded == true);
            // The category is taken from the main station list, so the radio needs no other lookup
            // to be found in the menu.
            var category = Main.RadioTvs.First(x => x.Model.Id == id).Model.CategoryId;
            Main.CategoryPageViewModel.Categories.First(x => x.Model.CategoryId == category).OpenCategoryCommand.Execute(null);
            // Waits for the category's own list to hold the radio, since the tap below looks it up
            // there.
            AppHost.Until(() => Main.RadioTvsPageViewModel.RadioTvs.Any(x => x.Model.Id == id));
            if (link != null)
            {
                // Queued before the tap because the link choice is asked while the tap is handled;
                // with no link, nothing is queued.
                Phone.Answers.Enqueue(link);
            }
            Main.RadioTvsPageViewModel.RadioTvs.First(x => x.Model.Id == id).OpenRadioTvCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is RadioPlayerPage);
            // The player's view model is the binding context of the page that has just come to the
            // top.
            return (PlayerViewModel)AppHost.Top.BindingContext;
        }

        // A tap on the TV in the home row "Last".
        internal static TvViewModel OpenTv(int id)
        {
            // Only stations that already show in the "Last" home row can be opened this way.
            Main.HomePageViewModel.HomeItems.First(x => x.Model.Name == "Last").RadioTvs.First(x => x.Model.Id == id).OpenRadioTvCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is TVPlayerPage);
            return (TvViewModel)AppHost.Top.BindingContext;
        }

        // Waits for the station to play, or, given the line to look from, to fail (a broken stream) with the error shown.
        internal static void Playing(PlayerViewModel player, int id, int mark = 0) => AppHost.Until(() => player.RadioTv.Model.Id == id
            && (Player.State == MediaPlayerState.Playing && player.IsPlaying
            || mark > 0 && Player.State == MediaPlayerState.Stopped && Phone.Lines.Skip(mark).Any(x => x.StartsWith("alert: \"Error\""))));

        // Presses Next or Previous and waits for the station it goes to; radio 1 gets its first link.
        internal static void Step(PlayerViewModel player, string action)
        {
            // The target index is the current one plus or minus one, clamped at 0; for example,
            // Previous from index 0 gives -1, then 0, so the same station is expected again.
            var to = player.GroupRadioTv[Math.Max(0, player.IndexRadioTvGroupSelected + (action == "Next" ? 1 : -1))].Model.Id;
            if (to == 1)
            {
                Phone.Answers.Enqueue("Link 1");
            }
            // The line count is taken before the command, so Playing only looks at errors raised
            // by this step.
            var mark = Phone.Lines.Length;
            player.ChangeRadioTvCommand.Execute(action);
            Playing(player, to, mark);
        }

        /// <summary>
        /// A depth-first search over logical children that returns the element itself when it is
        /// already a T, or else the first T found in its subtree, or null when there is none.
        /// </summary>
        internal static T Find<T>(Element element) where T : Element => element as T ??
            ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(x => x != null);

        [Fact]
        public void TappingARadioAsksForALinkOpensTheRadioPlayerAndPlays()
        {
            Home();
            var player = OpenRadio(1, "Link 1");

            Playing(player, 1);
            Assert.EndsWith("/streams/radio1.mp3", player.CurrentMediaFile.MediaUri);
            // The phone stub logs an action sheet as its title followed by its choices between
            // brackets.
            Assert.Contains("action sheet: \"Harbour FM\" [Link 1 | Link 2]", Phone.Lines);
            Assert.Equal(new[] { "Harbour FM", "101.7 FM" }, Phone.ScreenText());
        }

        [Fact]
        public void ATvPlayedShowsInRecentOnTheNextStart()
        {
            Home();
            Playing(OpenTv(7), 7);
            // Waits until the play has been stored as the newest recent station, because the copy
            // below has to include it.
            AppHost.Until(() => Services.DataService.GetRecentRadioTv()?.FirstOrDefault()?.Id == 7);

            // The next start, on a second phone holding a copy of this one's data.
            var data = Directory.CreateTempSubdirectory().FullName;
            // The database and the preference file are copied from the data directory this host
            // uses, and the second phone reads them as its own.
            foreach (var file in new[] { "db_australiatv3.db3", "RadioTvModel/preferences.json" })
            {
                // File.Copy does not create folders, so the preference file's subfolder is made
                // first.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, file)));
                File.Copy(Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), file), Path.Combine(data, file));
            }
            // Standard output is redirected so the phone's screen lines can be read as it starts.
            var start = new ProcessStartInfo("dotnet", $"\"{AppHost.Output("stubs/Phone", "Phone.dll")}\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.Environment["XDG_DATA_HOME"] = data;
            start.Environment["RADIOTV_API_URL"] = AppHost.PhonesApiUrl;
            using (var phone = Process.Start(start))
            {
                // Reads line after line until the Recent row shows with the TV, or until the
                // output ends; the result says whether the row was seen.
                var shown = Task.Run(() =>
                {
                    string line;
                    while ((line = phone.StandardOutput.ReadLine()) != null && !line.Contains("Recent Radios | Reef Kids TV"))
                    {
                    }
                    return line != null;
                });
                // Waits at most 30 s; on a timeout, the && skips reading Result, so the wait does
                // not go on.
                var recent = shown.Wait(30000) && shown.Result;
                // The phone is killed whether or not the row showed, before the using block
                // disposes of the process.
                phone.Kill();
                Assert.True(recent);
            }
        }

        [Fact]
        public void TappingATvOpensTheTvPlayerAndPlays()
        {
            Home();
            var player = OpenTv(5);

            Playing(player, 5);
            Assert.EndsWith("/streams/tv5.m3u8", player.CurrentMediaFile.MediaUri);
            Assert.Contains("Southern News TV", Phone.ScreenText());
        }

        [Fact]
        public void NextAndPreviousMoveThroughTheRadios()
        {
            Home();
            var player = OpenRadio(2);
            Playing(player, 2);
            var at = player.RadioTv;
            // Next and Previous only move within the group, which holds radios only.
            Assert.All(player.GroupRadioTv, x => Assert.Equal("radio", x.Model.Type));

            // Goes forward when there is a next station, or else back, so the step always moves
            // away from the first radio.
            Step(player, player.IsNext ? "Next" : "Previous");
            Assert.Contains(player.RadioTv.Model.Name, Phone.ScreenText());
            // Steps back toward the first radio; for example, after moving from index 2 to 3, the
            // first radio's index 2 is not greater than 3, so Previous is pressed.
            Step(player, player.GroupRadioTv.IndexOf(at) > player.IndexRadioTvGroupSelected ? "Next" : "Previous");
            // Same, not just equal: the group still holds the same view model instance for the
            // first radio.
            Assert.Same(at, player.RadioTv);
        }

        [Fact]
        public void PlayStopsThePlayingStationAndStartsItAgain()
        {
            Home();
            var player = OpenRadio(2);
            Playing(player, 2);

            // PlayCommand toggles: the stop is checked at once, while the restart is waited for.
            player.PlayCommand.Execute(null);
            Assert.Equal(MediaPlayerState.Stopped, Player.State);
            Assert.False(player.IsPlaying);
            player.PlayCommand.Execute(null);
            Playing(player, 2);
        }

        [Fact]
        public void MuteAndTheVolumeSliderReachThePlayerAndTheMuteIcon()
        {
            Home();
            var player = OpenRadio(2);
            var slider = Find<Slider>(AppHost.Top);
            // The slider range is the player's own volume range.
            Assert.Equal(Player.Volume.MaxVolume, slider.Maximum);

            player.MuteCommand.Execute(null);
            Assert.True(Player.Volume.Muted && player.MutedIcon);
            player.MuteCommand.Execute(null);
            Assert.False(Player.Volume.Muted || player.MutedIcon);
            var volume = slider.Value;
            // A volume of 0 shows the mute icon even though the player's Muted flag was left off.
            slider.Value = 0;
            Assert.Equal(0, Player.Volume.CurrentVolume);
            Assert.True(player.MutedIcon);
            slider.Value = volume;
            Assert.False(player.MutedIcon);
            // After the volume changes, the station still reaches Playing.
            Playing(player, 2);
        }

        [Fact]
        public void TheSleepTimerArmsForFiveMinutesAndAskingAgainCancelsIt()
        {
            Home();
            var player = OpenTv(6);
            try
            {
                Phone.Answers.Enqueue("5 Minutes");
                player.AlarmCommand.Execute(null);
                AppHost.Until(() => player.IsAlarm);
                Assert.True(Main.Timer.Enabled);
                // Five minutes in milliseconds: 5 × 60000 = 300000.
                Assert.Equal(5 * 60000, Main.Timer.Interval);

                // While the timer is armed, asking again is a yes/no question, and yes cancels the
                // timer and clears it from the main view model.
                Phone.Answers.Enqueue("yes");
                player.AlarmCommand.Execute(null);
                AppHost.Until(() => !player.IsAlarm);
                Assert.Null(Main.Timer);
            }
            finally
            {
                // Stops a timer that a failed assertion left armed, so it does not run on into
                // later tests.
                Main.Timer?.Stop();
            }
            Playing(player, 6);
        }

        [Fact]
        public void TheAspectRatioChoiceReachesThePlayer()
        {
            Home();
            var player = OpenTv(6);

            Phone.Answers.Enqueue("Fill");
            player.ChangeAspectRatioCommand.Execute(null);
            // Each answer is waited for on the media player itself, not only on the view model.
            AppHost.Until(() => Player.MediaPlayer.VideoAspect == VideoAspectMode.AspectFill);
            Phone.Answers.Enqueue("Fit");
            player.ChangeAspectRatioCommand.Execute(null);
            AppHost.Until(() => Player.MediaPlayer.VideoAspect == VideoAspectMode.AspectFit);
            Playing(player, 6);
        }

        [Fact]
        public void FullScreenTurnsToLandscapeAndHidesTheStatusBarUntilItIsLeft()
        {
            Home();
            var player = OpenTv(8);
            var decor = AppHost.Activity.Window.DecorView;

            player.FullScreenCommand.Execute(null);
            Assert.Equal(DeviceOrientations.Landscape, CrossDeviceOrientation.Current.CurrentOrientation);
            Assert.True(CrossDeviceOrientation.Current.IsLocked);
            // The window's system UI flags are read from the decor view; the Fullscreen flag hides
            // the status bar.
            Assert.True(((SystemUiFlags)decor.SystemUiVisibility).HasFlag(SystemUiFlags.Fullscreen));
            player.FullScreenCommand.Execute(null);
            Assert.Equal(DeviceOrientations.Portrait, CrossDeviceOrientation.Current.CurrentOrientation);
            // Leaving full screen returns the flags to Visible and unlocks nothing checked here
            // beyond portrait.
            Assert.Equal(StatusBarVisibility.Visible, decor.SystemUiVisibility);
            Playing(player, 8);
        }

        [Fact]
        public void MinimiseOpensTheFloatingWindowAndComingBackClosesIt()
        {
            Home();
            var player = OpenTv(8);
            var window = (FloatingWidgetService)DependencyService.Get<Interfaces.IFloatingWidgetService>();

            player.MinimizePlayerCommand.Execute(null);
            Assert.True(window.IsOpen);
            // Sending the app to the background and bringing it back is what closes the floating
            // window.
            Phone.Background();
            Phone.Foreground();
            Assert.False(window.IsOpen);
            Playing(player, 8);
        }

        [Fact]
        public void BackLeavesThePlayerPlayingAndTheMiniPlayerCloseStopsIt()
        {
            Home();
            var player = OpenTv(7);
            Playing(player, 7);

            Phone.Back();
            Assert.IsType<HomePage>(AppHost.Top);
            Assert.Equal(MediaPlayerState.Playing, Player.State);
            // The mini player is searched for among the home page's logical children.
            var mini = Find<Views.Views.MiniPlayerView>(AppHost.Top);
            Assert.True(mini.IsVisible);
            // The mini player's name and subtitle are the last two texts on the screen.
            Assert.Equal(new[] { "Reef Kids TV", "Channel 7" }, Phone.ScreenText().TakeLast(2));

            mini.CloseCommand.Execute(null);
            Assert.Equal(MediaPlayerState.Stopped, Player.State);
            Assert.Null(Main.RadioTvSelected);
            // Closing the mini player also clears the selected station and the station's own
            // selected flag.
            Assert.False(mini.IsVisible || player.RadioTv.IsSelected);
        }

        /// <summary>
        /// Reads by reflection the private delegate field behind an event of the same name and
        /// counts its subscribers; a null field, meaning no subscribers, counts as 0.
        /// </summary>
        static int Handlers(object source, string name) => ((Delegate)source.GetType()
            .GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(source))?.GetInvocationList().Length ?? 0;

        /// <summary>
        /// Handler counts on the three shared sources, always in the same order so that two
        /// snapshots can be compared as arrays.
        /// </summary>
        static int[] SharedHandlers() =>
            new[] { Handlers(Player, "StateChanged"), Handlers(Player.Volume, "VolumeChanged"), Handlers(CrossDeviceOrientation.Current, "OrientationChanged") };

        [Fact]
        public void TheNextStationLeavesNoHandlerOfThePlayerOrPageBeforeItOnTheSharedPlayer()
        {
            Home();
            Playing(OpenTv(7), 7);
            var handlers = SharedHandlers();

            Phone.Back();
            Playing(OpenTv(8), 8);
            // Equal counts mean that leaving the first player removed as many handlers as opening
            // the second one added.
            Assert.Equal(handlers, SharedHandlers());
        }

        [Fact]
        public void AReportIsSentAndThankedAndTheCopyrightChoiceWritesAnEmail()
        {
            Home();
            var player = OpenRadio(3);
            Playing(player, 3);

            // This choice of the report sheet writes an email rather than opening the report page.
            Phone.Answers.Enqueue("City(Optional)");
            player.ReportCommand.Execute(null);
            AppHost.Until(() => Email.Messages.LastOrDefault()?.Body.Contains("RADIO: Coral Coast Hits") == true);
            Assert.Equal("support@radiotv.example", Email.Messages.Last().To.Single());

            Phone.Answers.Enqueue("Genre(Optional)");
            player.ReportCommand.Execute(null);
            // The other choice opens the report page for the same station.
            AppHost.Until(() => AppHost.Top is ReportPage);
            Assert.Contains("Coral Coast Hits", Phone.ScreenText());
            Find<Editor>(AppHost.Top).Text = "silent since noon";
            var mark = Phone.Lines.Length;
            Main.ReportPageViewModel.SendReportCommand.Execute(null);
            // Waits for the thank-you alert after the mark, so an earlier Information alert does
            // not count.
            AppHost.Until(() => Phone.Lines.Skip(mark).Any(x => x.StartsWith("alert: \"Information\"")));
            Assert.IsType<RadioPlayerPage>(AppHost.Top);
            // The server stub records each report it receives; the last one is this test's.
            var report = JArray.Parse(AppHost.Get("/debug/reports")).Last;
            Assert.Equal(new[] { 4, 3 }, new[] { (int)report["PetitionId"], (int)report["RadioTvId"] });
            Assert.Equal("silent since noon", (string)report["Description"]);
        }

        [Fact]
        public void ShareSendsTheStoreLinkForAStationAndTheStreamForIptv()
        {
            Home();
            var player = OpenTv(5);
            player.ShareCommand.Execute(null);
            AppHost.Until(() => Share.Requests.LastOrDefault()?.Text.StartsWith("Southern News TV") == true);
            // For a station from the list, the shared link is the app's store page and the text
            // starts with the station name.
            Assert.EndsWith("id=com.galrira.Australia_Tv_Online", Share.Requests.Last().Uri);
            Playing(player, 5);

            var source = AppHost.ApiUrl + "/streams/tv6.m3u8";
            // A channel view model built directly, with a stream under the test server, is played
            // like a playlist entry.
            new ChannelItemViewModel(new Models.Channel { Id = 50, Name = "Playlist News", Source = source }).OpenRadioTvCommand.Execute(null);
            AppHost.Until(() => Main.CurrentPlayerView?.CurrentMediaFile?.MediaUri == source && Player.State == MediaPlayerState.Playing);
            Main.CurrentPlayerView.ShareCommand.Execute(null);
            AppHost.Until(() => Share.Requests.Last().Text == "Playlist News");
            // For such a channel, the stream itself is shared, with its name as the text.
            Assert.Equal(source, Share.Requests.Last().Uri);
        }

        [Fact]
        public void OnItsTurnTheInterstitialIsShownAfterTheTvCountdownAndTheCountStartsAgain()
        {
            Home();
            var player = OpenTv(5);
            Playing(player, 5);
            var shown = Interstitial.Shown;
            // Alternates Next and Previous, so the player keeps moving between neighbouring
            // stations until the view model announces an ad.
            for (var next = true; !player.IsShowAd; next = !next)
            {
                player.ChangeRadioTvCommand.Execute(next ? "Next" : "Previous");
                // Each change is waited for until either the ad turn comes or the new station
                // plays.
                AppHost.Until(() => player.IsShowAd || Player.State == MediaPlayerState.Playing);
            }

            Assert.Equal(Interfaces.StatusAd.Loaded, Interstitial.Status);
            // The countdown is shown on screen while it runs; at 2 the text reads as asserted.
            AppHost.Until(() => player.CountAdShow == 2);
            Assert.Contains("Advertisement in 2 ...", Phone.ScreenText());
            // Back during the countdown leaves the TV player on top.
            player.BackPageCommand.Execute(null);
            Assert.IsType<TVPlayerPage>(AppHost.Top);
            AppHost.Until(() => Interstitial.Shown == shown + 1 && !player.IsShowAd);
            // After the interstitial, the main view model's count starts from 0 again.
            Assert.Equal(0, Main.CurrentCountInterstitial);
            AppHost.Until(() => Player.State == MediaPlayerState.Playing);
        }
    }
}
