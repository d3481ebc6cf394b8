/*
 * Checks the player's rules: interstitial pacing, stepping at the ends of a station group, choice
 * of media type, picking between links, and handling a broken stream and a refused report. Station
 * opening, waiting for playback and the Main, Player and Interstitial accessors come from
 * PlayerTests through the static import. xUnit builds and disposes a new instance for each test,
 * so ForgetRecents runs after every test.
 */
using System.Linq;
using AndroidHost;
using MediaManager.Library;
using MediaManager.Player;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;
using Xunit;
using static RadioTvModel.Tests.PlayerTests;

namespace RadioTvModel.Tests
{
    public class PlayerRuleTests : System.IDisposable
    {
        public void Dispose() => ForgetRecents();

        // Moves to a neighbour in the group and says whether an ad was shown on the way.
        static bool PlayOther(PlayerViewModel player)
        {
            var shown = Interstitial.Shown;
            // From the first station it steps forward and otherwise back, so the neighbour index
            // stays inside the group as long as the group has at least two stations.
            var step = player.IndexRadioTvGroupSelected == 0 ? 1 : -1;
            // The target id is read before the change, because the command moves the selected
            // index.
            var id = player.GroupRadioTv[player.IndexRadioTvGroupSelected + step].Model.Id;
            player.ChangeRadioTvCommand.Execute(step == 1 ? "Next" : "Previous");
            Playing(player, id);
            return Interstitial.Shown > shown;
        }

        static MediaType TypeOf(PlayerViewModel player) => ((MediaItem)player.CurrentMediaFile).MediaType;

        [Fact]
        public void AfterAnAdTheNextOneComesOnTheThirdOtherStationAndNeverForProOrWithoutAnId()
        {
            Home();
            var player = OpenTv(5);
            Playing(player, 5);
            // Keeps changing station until an ad appears, so the test doesn't depend on the
            // counter's starting value.
            while (!PlayOther(player))
            {
            }
            // Showing an ad resets the counter to 0, and the threshold is 2.
            Assert.Equal(0, Main.CurrentCountInterstitial);
            Assert.Equal(2, SettingService.CountInterstitial);

            Assert.False(PlayOther(player));
            player.PlayCommand.Execute(null);
            player.PlayCommand.Execute(null);
            Playing(player, player.RadioTv.Model.Id);
            // After one station change and a pause and replay of the same station, the counter
            // stands at 1, so replaying doesn't count as another station.
            Assert.Equal(1, Main.CurrentCountInterstitial);
            Assert.False(PlayOther(player));
            // The next ad is already loaded before the third change, which then shows it.
            Assert.Equal(Interfaces.StatusAd.Loaded, Interstitial.Status);
            Assert.True(PlayOther(player));

            // The id is saved so the finally block can restore it.
            var id = SettingService.InterstitialId;
            try
            {
                SettingService.IsPro = true;
                PlayOther(player);
                SettingService.IsPro = false;
                SettingService.InterstitialId = " ";
                PlayOther(player);
                // Neither a pro user nor a blank id shows an ad, and the counter stays at 0 after
                // both changes.
                Assert.Equal(0, Main.CurrentCountInterstitial);
            }
            finally
            {
                SettingService.IsPro = false;
                SettingService.InterstitialId = id;
            }
        }

        [Fact]
        public void AtTheFirstStationPreviousHidesAndPlaysItAgainAtTheLastNextHidesAndDoesNothing()
        {
            Home();
            var player = OpenRadio(2);
            Playing(player, 2);
            // Stepping back until Previous hides ends at index 0 with Next still shown.
            while (player.IsPrevious)
            {
                Step(player, "Previous");
            }
            var first = player.CurrentMediaFile;
            Assert.Equal(0, player.IndexRadioTvGroupSelected);
            Assert.True(player.IsNext);
            Step(player, "Previous");
            Assert.Equal(0, player.IndexRadioTvGroupSelected);
            // Previous at the first station keeps the index but creates a new media file, meaning
            // the station is played again.
            Assert.NotSame(first, player.CurrentMediaFile);

            while (player.IsNext)
            {
                Step(player, "Next");
            }
            Assert.True(player.IsPrevious);
            var file = player.CurrentMediaFile;
            var state = Player.State;
            player.ChangeRadioTvCommand.Execute("Next");
            // A fixed wait, because a Next that does nothing leaves no effect to poll for.
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(player.GroupRadioTv.Count - 1, player.IndexRadioTvGroupSelected);
            Assert.Same(file, player.CurrentMediaFile);
            // The index, the exact media file object and the player state are all unchanged.
            Assert.Equal(state, Player.State);
        }

        [Fact]
        public void TheMediaTypeComesFromTheUrlTypeElseFromTheStationType()
        {
            // A URL containing .m3u8, even with a query, maps to Hls, and .mpd or a .dash path
            // segment maps to Dash. Any other URL, and null, map to Default.
            var urls = new[] { ("h/index.m3u8?t=1", TypesMedia.Hls), ("h/a.mpd", TypesMedia.Dash), ("h/a.dash/b", TypesMedia.Dash), ("h/a.mp3", TypesMedia.Default), (null, TypesMedia.Default) };
            Assert.All(urls, x => Assert.Equal(x.Item2, RadioTvService.GetTypeMediaUrl(x.Item1)));

            Home();
            var radio = OpenRadio(2);
            Playing(radio, 2);
            Assert.Equal(MediaType.Audio, TypeOf(radio));
            AppHost.Home();
            var tv = OpenTv(6);
            Playing(tv, 6);
            // The radio station plays as Audio and the TV station as Hls.
            Assert.Equal(MediaType.Hls, TypeOf(tv));
            var source = AppHost.ApiUrl + "/streams/tv7.m3u8";
            new ChannelItemViewModel(new Channel { Id = 70, Name = "Playlist Kids", Source = source }).OpenRadioTvCommand.Execute(null);
            AppHost.Until(() => Main.CurrentPlayerView?.CurrentMediaFile?.MediaUri == source && Player.State == MediaPlayerState.Playing);
            // A playlist channel whose source ends in .m3u8 still plays as Video.
            Assert.Equal(MediaType.Video, TypeOf(Main.CurrentPlayerView));
        }

        [Fact]
        public void EachLinkPlaysItsOwnUrlAndCancellingTheChoicePlaysNothing()
        {
            Home();
            var player = OpenRadio(1, "Link 2");
            Playing(player, 1);
            // Choosing "Link 2" plays that link's own stream, the hq file.
            Assert.EndsWith("/streams/radio1-hq.mp3", player.CurrentUrl.Source);

            player.PlayCommand.Execute(null);
            // Marks the log so only lines after this point are searched.
            var mark = Phone.Lines.Length;
            player.PlayCommand.Execute(null);
            // No answer is queued, so the link choice is cancelled.
            AppHost.Until(() => Phone.Lines.Skip(mark).Contains("answer: (cancelled)"));
            Assert.Null(player.CurrentUrl);
            Assert.False(player.IsLoading);
            // After the cancelled choice there is no current URL, no loading state and the player
            // is stopped.
            Assert.Equal(MediaPlayerState.Stopped, Player.State);
        }

        [Fact]
        public void ABrokenStreamShowsTheErrorAndStopsAndAReportTheServerRefusesSaysSo()
        {
            Home();
            // Marking before opening lets the wait and the alert check see only this playback
            // attempt.
            var mark = Phone.Lines.Length;
            var player = OpenRadio(4);
            Playing(player, 4, mark);
            // The broken stream produces exactly one error alert in the new lines.
            Assert.Single(Phone.Lines.Skip(mark), "alert: \"Error\" \"Your connection error, please try again\" [Ok]");
            Assert.False(player.IsPlaying || player.IsLoading);

            // Queued answer for the prompt on the report page.
            Phone.Answers.Enqueue("Country(Optional)");
            player.ReportCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is ReportPage);
            // Station id 999 is one the server refuses a report for.
            Main.ReportPageViewModel.RadioTv = new RadioTv { Id = 999 };
            // Snapshot of the server's reports, so the test can show that nothing was added.
            var reports = AppHost.Get("/debug/reports");
            mark = Phone.Lines.Length;
            Main.ReportPageViewModel.SendReportCommand.Execute(null);
            AppHost.Until(() => Phone.Lines.Skip(mark).Any(x => x.StartsWith("alert: \"Information\"")));
            Assert.IsType<ReportPage>(AppHost.Top);
            // The report page stays open and the server's report list is unchanged.
            Assert.Equal(reports, AppHost.Get("/debug/reports"));
        }
    }
}
