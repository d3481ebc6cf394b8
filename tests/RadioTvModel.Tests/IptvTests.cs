/*
 * Drives the app's IPTV screens as a user would, from the side menu's IPTV page through sources,
 * groups, channels and the TV player. The helpers chain OpenIptv, then AddSource or OpenSource,
 * then OpenGroup, then PlayAndWait, and each waits with AppHost.Until until the page it leads to
 * is on top. A dialog's answer is queued in Phone.Answers before the command that shows the
 * dialog. Alerts are counted from Phone.Lines before and after an action. Playlists come either
 * from a temporary file written by PlaylistFile or from /iptv/tv.m3u on the server AppHost
 * started, which also serves the streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidHost;
using MediaManager;
using MediaManager.Player;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class IptvTests
    {
        static IPTVPageViewModel Iptv => AppHost.Main.IPTVPageViewModel;

        /// <summary>
        /// Translates a key as the app does, so assertions match the text the app shows in its
        /// current language.
        /// </summary>
        static string Say(string key) => TranslateService.Translator(key);

        static string Stream(string name) => AppHost.ApiUrl + "/streams/" + name;

        static string ServerList => AppHost.ApiUrl + "/iptv/tv.m3u";

        /// <summary>
        /// Every text the phone shows, joined by " | "; a saved source appears as its first two
        /// letters in capitals and then its name, for example "AL | Alpha Lima".
        /// </summary>
        static string Screen => string.Join(" | ", Phone.ScreenText());

        /// <summary>
        /// Phone.Lines keeps alerts from earlier tests too, so callers compare this count before
        /// and after an action rather than its value.
        /// </summary>
        static int Said(string key) => Phone.Lines.Count(x => x.StartsWith("alert: ") && x.Contains(Say(key)));

        // Two groups, a channel without a group, one whose only address is its url-tvg, one without any.
        static string PlaylistFile()
        {
            // A fresh name on each call keeps tests from sharing files. "No Address" has no URL
            // line, so it is left out of the groups; "Guide Only" has no group-title, so it lands
            // in the "More" group.
            var path = Path.Combine(Path.GetTempPath(), "iptv-" + Guid.NewGuid().ToString("N") + ".m3u");
            File.WriteAllText(path, "#EXTM3U\n" +
                $"#EXTINF:-1 tvg-id=\"news1\" tvg-logo=\"http://127.0.0.1:9/n1.png\" group-title=\"News\",Harbour News\n{Stream("tv5.m3u8")}\n" +
                $"#EXTINF:-1 tvg-id=\"sport1\" group-title=\"Sport\",Outback Sport\n{Stream("tv6.m3u8")}\n" +
                $"#EXTINF:-1 tvg-id=\"news2\" group-title=\"News\",Night News\n{Stream("tv5.m3u8")}\n" +
                $"#EXTINF:-1 tvg-id=\"guide\" url-tvg=\"{Stream("tv6.mpd")}\",Guide Only\n#EXTINF:-1 tvg-id=\"none\",No Address\n");
            return path;
        }

        /// <summary>
        /// Depth-first, with each element listed before its own children.
        /// </summary>
        static IEnumerable<Element> Descendants(Element root) => ((IElementController)root).LogicalChildren.SelectMany(x => Descendants(x).Prepend(x));

        /// <summary>
        /// Gives the first match, or null when none matches.
        /// </summary>
        static T Find<T>(Element root, Func<T, bool> match = null) => Descendants(root).OfType<T>().FirstOrDefault(match ?? (x => true));

        /// <summary>
        /// Only editable entries, in tree order; the tests type the name into [0] and, on the
        /// custom channel page, the stream address into [1].
        /// </summary>
        static Entry[] Entries => Descendants(AppHost.Top).OfType<Entry>().Where(x => !x.IsReadOnly).ToArray();

        // A tap on an item of the list shown selects it.
        static void Tap(object item) => Find<CollectionView>(AppHost.Top is TabbedPage tabs ? tabs.CurrentPage : AppHost.Top).SelectedItem = item;

        static IPTVPage OpenIptv(int tab = 0)
        {
            // Home first, so that no modal or pushed page hides the result and the menu command
            // opens the IPTV page fresh.
            AppHost.Home();
            AppHost.Main.MenuPageViewModel.MenuItems.First(x => x.Page == Pages.IPTVPage).NavigateCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is IPTVPage);
            var page = (IPTVPage)AppHost.Top;
            // Tab 1 is the one the favourite and custom channel tests read channels from.
            page.CurrentPage = page.Children[tab];
            return page;
        }

        // "+" → M3U; types the name, picks the type, takes the source (file picker or clipboard) and saves.
        static SourceIPTVPage AddSource(string name, TypeIPTV type, string source)
        {
            // Queued first, because the toolbar command shows a choice dialog that takes this
            // answer.
            Phone.Answers.Enqueue("M3U");
            AppHost.Top.ToolbarItems[0].Command.Execute(null);
            AppHost.Until(() => AppHost.Top is SourceIPTVPage);
            var page = (SourceIPTVPage)AppHost.Top;
            Entries[0].Text = name;
            Find<Picker>(page).SelectedIndex = (int)type;
            // Sets both inputs, so the same call serves Local (file picker) and Remote (clipboard)
            // sources; the add command reads the one its type uses.
            FilePicker.NextPath = source;
            Clipboard.SetTextAsync(source).Wait();
            ((SourceIPTVPageViewModel)page.BindingContext).AddSourceCommand.Execute(null);
            // Saves; the page is returned so a caller can read its view model when the save is
            // refused.
            page.ToolbarItems[0].Command.Execute(null);
            return page;
        }

        // A saved source, opened from the IPTV page.
        static void OpenSource(string name, string source = null)
        {
            if (source != null)
            {
                // Stores a source whose type comes from its prefix: "http" gives Remote and
                // anything else Local. The page is then reopened so the source is listed; without
                // a source, the caller must already be on the IPTV page.
                DataService.UpdateIPTV(new IPTV { Name = name, Source = source, Type = source.StartsWith("http") ? TypeIPTV.Remote : TypeIPTV.Local });
                OpenIptv();
            }
            Tap(Iptv.IPTVs.First(x => x.Model.Name == name));
            // Also waits for the groups, because they are filled after the page appears.
            AppHost.Until(() => AppHost.Top is GroupsIPTVPage && AppHost.Main.GroupsPageViewModel.Groups.Count > 0);
        }

        static ChannelsPageViewModel OpenGroup(string name)
        {
            Tap(AppHost.Main.GroupsPageViewModel.Groups.First(x => x.Name == name));
            AppHost.Until(() => AppHost.Top is ChannelsPage);
            return AppHost.Main.ChannelsPageViewModel;
        }

        static void PlayAndWait(ChannelItemViewModel channel, string source)
        {
            channel.OpenRadioTvCommand.Execute(null);
            // Waits for the player page, for this exact stream and for the Playing state, up to 30
            // s.
            AppHost.Until(() => AppHost.Top is TVPlayerPage && AppHost.Main.CurrentPlayerView?.CurrentUrl?.Source == source
                && CrossMediaManager.Current.State == MediaPlayerState.Playing, 30);
        }

        [Fact]
        public void TheIptvPageListsTheSavedSourcesAndFiltersThemByName()
        {
            AppHost.Home();
            DataService.UpdateIPTV(new IPTV { Name = "Alpha Lima", Source = "/tmp/a.m3u" });
            DataService.UpdateIPTV(new IPTV { Name = "Bravo Lima", Source = "http://127.0.0.1/b.m3u", Type = TypeIPTV.Remote });
            var page = OpenIptv();
            Assert.Contains("AL | Alpha Lima", Screen);
            Assert.Contains("BR | Bravo Lima", Screen);

            ((SearchBar)NavigationPage.GetTitleView(page)).Text = "ALPHA";
            Assert.Contains("Alpha Lima", Screen);
            Assert.DoesNotContain("Bravo Lima", Screen);
            AppHost.Home();
        }

        [Fact]
        public void AnM3uSourceIsAddedByFileAndByUrlWithItsNameAndTypeAndRefusedOtherwise()
        {
            AppHost.Home();
            var file = PlaylistFile();
            OpenIptv();
            AddSource("From File", TypeIPTV.Local, file);
            AppHost.Until(() => AppHost.Top is IPTVPage);
            AddSource("From Url", TypeIPTV.Remote, ServerList);
            AppHost.Until(() => AppHost.Top is IPTVPage && Screen.Contains("FR | From Url"));
            Assert.Contains("FR | From File", Screen);
            // Both sources are stored with the name, type and source typed in, and in the order
            // they were added.
            Assert.Equal(new[] { ("From File", TypeIPTV.Local, file), ("From Url", TypeIPTV.Remote, ServerList) },
                DataService.GetIPTVs().Where(x => x.Name.StartsWith("From ")).Select(x => (x.Name, x.Type, x.Source)));

            var (notM3u, required) = (Said("Dialog_Text_Message121"), Said("Dialog_Text_Message15"));
            var page = AddSource("Not A List", TypeIPTV.Remote, Stream("tv5.m3u8"));
            // A stream URL that does not end in .m3u is refused with message 121, and the save
            // that follows without a source shows message 15; each count rises by one and the
            // source field stays empty.
            Assert.Equal((notM3u + 1, required + 1), (Said("Dialog_Text_Message121"), Said("Dialog_Text_Message15")));
            Assert.Equal("", ((SourceIPTVPageViewModel)page.BindingContext).Source);
            // Leaves the refused page before the next attempt.
            Phone.Back();
            // An empty name with a valid file shows the required message again and keeps the page
            // open.
            AddSource("", TypeIPTV.Local, file);
            Assert.Equal(required + 2, Said("Dialog_Text_Message15"));
            Assert.IsType<SourceIPTVPage>(AppHost.Top);
            Assert.DoesNotContain(DataService.GetIPTVs(), x => x.Name == "Not A List" || x.Name == "");
            AppHost.Home();
        }

        [Fact]
        public void ASourceIsEditedAndDeletedStoppingItsPlayingChannel()
        {
            OpenIptv();
            AddSource("Edit Me", TypeIPTV.Local, PlaylistFile());
            AppHost.Until(() => AppHost.Top is IPTVPage);
            // Picks Edit in the menu that the source's menu command shows.
            Phone.Answers.Enqueue(Say("Dialog_Text_Edit"));
            Iptv.IPTVs.First(x => x.Model.Name == "Edit Me").MenuCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is SourceIPTVPage);
            Entries[0].Text = "Edited";
            AppHost.Top.ToolbarItems[0].Command.Execute(null);
            AppHost.Until(() => AppHost.Top is IPTVPage && Screen.Contains("ED | Edited"));

            OpenSource("Edited");
            // The Sport group holds one channel, Outback Sport, which streams tv6.m3u8.
            PlayAndWait(OpenGroup("Sport").Channels[0], Stream("tv6.m3u8"));
            OpenIptv();
            // Delete in the menu, then "yes" to confirm.
            Phone.Answers.Enqueue(Say("Dialog_Text_Delete"));
            Phone.Answers.Enqueue("yes");
            Iptv.IPTVs.First(x => x.Model.Name == "Edited").MenuCommand.Execute(null);
            AppHost.Until(() => !Screen.Contains("Edited"));
            // Deleting the source of the playing channel stops the player and clears the current
            // player view.
            Assert.Equal(MediaPlayerState.Stopped, CrossMediaManager.Current.State);
            Assert.Null(AppHost.Main.CurrentPlayerView);
            AppHost.Home();
        }

        [Fact]
        public void ASourceWhoseChannelIsSelectedWithNoPlayerOpenIsDeleted()
        {
            OpenIptv();
            AddSource("Drop Me", TypeIPTV.Local, PlaylistFile());
            AppHost.Until(() => AppHost.Top is IPTVPage && Iptv.IPTVs.Any(x => x.Model.Name == "Drop Me"));
            var source = Iptv.IPTVs.First(x => x.Model.Name == "Drop Me");
            // Closes any player left by earlier tests, so only the selected channel ties this
            // source to the player state.
            AppHost.Main.CurrentPlayerView?.CloseCommand.Execute(null);
            // The IPTVId and TvId match a channel of this source, which is what the deletion
            // checks.
            Iptv.ChannelSelected = new ChannelItemViewModel(new Channel { IPTVId = source.Model.Id, TvId = "sport1", Name = "Outback Sport" });

            Phone.Answers.Enqueue(Say("Dialog_Text_Delete"));
            Phone.Answers.Enqueue("yes");
            source.MenuCommand.Execute(null);
            AppHost.Until(() => !Screen.Contains("Drop Me"));
            Assert.Null(Iptv.ChannelSelected);
            Assert.DoesNotContain(DataService.GetIPTVs(), x => x.Name == "Drop Me");
            AppHost.Home();
        }

        [Fact]
        public void OpeningASourceListsItsGroupsWithAllFirstAndAnUnreadableOneGoesBack()
        {
            AppHost.Home();
            OpenSource("Disk List", PlaylistFile());
            // Counts per group: All 4 (five entries less No Address), News 2, Sport 1, and More 1
            // for Guide Only.
            Assert.Equal($"Disk List | Search | All | 4 | News | 2 | Sport | 1 | {Say("Page_Title_More")} | 1", Screen);
            OpenSource("Server List", ServerList);
            Assert.Equal("Server List | Search | All | 4 | News | 1 | Sport | 2 | Kids | 1", Screen);

            // The path does not exist, so opening it shows the groups page, then an Error alert
            // that names the file, then returns to the IPTV page.
            DataService.UpdateIPTV(new IPTV { Name = "Gone List", Source = "/nonexistent/gone.m3u" });
            OpenIptv();
            Tap(Iptv.IPTVs.First(x => x.Model.Name == "Gone List"));
            AppHost.Until(() => AppHost.Top is GroupsIPTVPage);
            AppHost.Until(() => AppHost.Top is IPTVPage);
            Assert.Contains(Phone.Lines, x => x.StartsWith($"alert: \"{TranslateService.Translator(Translate.Error)}\"") && x.Contains("gone.m3u"));
            AppHost.Home();
        }

        [Fact]
        public void AGroupListsItsChannelsAndTheSearchFiltersThemByName()
        {
            AppHost.Home();
            OpenSource("Search List", PlaylistFile());
            OpenGroup("News").OpenSearchCommand.Execute(null);
            // Searching from a group lists only that group's channels, each shown with the
            // location "Stream".
            Assert.Equal("News | Harbour News | Stream | Night News | Stream", Screen);
            ((SearchBar)((ContentView)NavigationPage.GetTitleView(AppHost.Top)).Content).Text = "NIGHT";
            Assert.Equal("News | Night News | Stream", Screen);

            Phone.Back();
            // Searching from the groups page searches the All group.
            AppHost.Main.GroupsPageViewModel.OpenSearchCommand.Execute(null);
            AppHost.Until(() => AppHost.Main.ChannelsPageViewModel.IsSearch && AppHost.Main.ChannelsPageViewModel.Group.Name == Say("Page_Text_All"));
            // "only" matches "Guide Only", so matching ignores case here too.
            AppHost.Main.ChannelsPageViewModel.TextSearch = "only";
            Assert.Equal("All | Guide Only | Stream", Screen);
            AppHost.Home();
        }

        [Fact]
        public void TappingAChannelPlaysItOnTheTvPlayerWithoutNextPreviousReportOrFavourite()
        {
            AppHost.Home();
            OpenSource("Play List", ServerList);
            PlayAndWait(OpenGroup("Kids").Channels[0], Stream("tv7.m3u8"));
            var player = (TvViewModel)AppHost.Main.CurrentPlayerView;
            Assert.True(player.RadioTv.IsIPTV);
            Assert.Contains("Reef Kids TV", Screen);
            // Previous, next, report and the heart.
            var hidden = new[] { "\U000F04AE", "\U000F04AD", "\U000F017D", player.RadioTv.IsFavorite ? "\U000F02D1" : "\U000F02D5" };
            Assert.All(hidden, glyph => Assert.False(Find<ImageButton>(AppHost.Top, x => (x.Source as FontImageSource)?.Glyph == glyph).IsVisible));
            AppHost.Home();
        }

        [Fact]
        public void AChannelsHeartAddsItToTheFavouritesTabAndRemovesIt()
        {
            AppHost.Home();
            OpenSource("Heart List", PlaylistFile());
            // Single() requires that Sport holds exactly one channel.
            OpenGroup("Sport").Channels.Single().FavoriteCommand.Execute(null);
            Assert.True(AppHost.Main.ChannelsPageViewModel.Channels.Single().IsFavorite);
            // Reopening the page reloads the favourites tab, so the change shows.
            OpenIptv(1);
            Assert.Contains("Outback Sport", Screen);

            Iptv.ChannelFavorites.Single(x => x.Model.Name == "Outback Sport").FavoriteCommand.Execute(null);
            OpenIptv(1);
            Assert.DoesNotContain("Outback Sport", Screen);
            AppHost.Home();
        }

        [Fact]
        public void ACustomChannelIsAddedEditedOpenedAndPlayed()
        {
            OpenIptv();
            foreach (var (name, stream) in new[] { ("Own Sport", "tv6.m3u8"), ("Own Kids", "tv7.m3u8") })
            {
                // Picks the custom channel choice in the "+" dialog.
                Phone.Answers.Enqueue(Say("Dialog_Text_Individual"));
                AppHost.Top.ToolbarItems[0].Command.Execute(null);
                AppHost.Until(() => AppHost.Top is CustomChannelPage);
                Entries[1].Text = Stream("live.mpd");
                // Typing an .mpd address makes the media type picker switch to Dash by itself.
                Assert.Equal(nameof(TypesMedia.Dash), Find<Picker>(AppHost.Top).SelectedItem);
                Entries[1].Text = Stream(stream);
                var required = Said("Dialog_Text_Message15");
                // Saving without a name shows the required message once and does not leave the
                // page.
                Find<Button>(AppHost.Top).Command.Execute(null);
                Assert.Equal(required + 1, Said("Dialog_Text_Message15"));
                Entries[0].Text = name;
                Find<Button>(AppHost.Top).Command.Execute(null);
                AppHost.Until(() => AppHost.Top is IPTVPage && Screen.Contains(name));
            }

            // Edit one and save; open the other's editor and close it.
            foreach (var name in new[] { "Own Sport", "Own Kids" })
            {
                Phone.Answers.Enqueue(Say("Dialog_Text_Edit"));
                Iptv.ChannelFavorites.Single(x => x.Model.Name == name).OpenRadioTvCommand.Execute(null);
                AppHost.Until(() => AppHost.Top is CustomChannelPage && Entries[0].Text == name);
                Entries[0].Text = name + " Edited";
                (name == "Own Sport" ? Find<Button>(AppHost.Top).Command : Find<ImageButton>(AppHost.Top).Command).Execute(null);
                AppHost.Until(() => AppHost.Top is IPTVPage);
            }
            // Only the saved edit is stored, and its .m3u8 stream gives Hls.
            Assert.Single(DataService.GetChannelFavorites(), x => x.Name == "Own Sport Edited" && x.IsCustom && x.TypeMedia == TypesMedia.Hls);

            foreach (var (name, stream) in new[] { ("Own Sport Edited", "tv6.m3u8"), ("Own Kids", "tv7.m3u8") })
            {
                OpenIptv(1);
                // Picks Open in the menu that the favourite's command shows.
                Phone.Answers.Enqueue(Say("Dialog_Text_Open"));
                PlayAndWait(Iptv.ChannelFavorites.Single(x => x.Model.Name == name), Stream(stream));
                Assert.Contains(name, Screen);
            }
            AppHost.Home();
        }

        [Fact]
        public void ChannelsTakeTheirFieldsFromThePlaylistAndAreGroupedByGroupTitleAfterAll()
        {
            AppHost.Home();
            // The view model is built without a page; every channel carries the id 9077 as its
            // IPTVId.
            var groups = new GroupsPageViewModel(new IPTV { Id = 9077, Source = PlaylistFile() });
            groups.LoadData();
            AppHost.Until(() => groups.Groups.Count > 0);

            Assert.Equal(new[] { Say("Page_Text_All"), "News", "Sport", Say("Page_Title_More") }, groups.Groups.Select(x => x.Name));
            Assert.Equal(new[] { 4, 2, 1, 1 }, groups.Groups.Select(x => x.Count));
            Assert.Equal(new[] { "Harbour News", "Night News" }, groups.Groups[1].Channels.Select(x => x.Name));
            var all = groups.Groups[0].Channels;
            // All keeps the playlist's order and has no entry for No Address.
            Assert.Equal(new[] { "Harbour News", "Outback Sport", "Night News", "Guide Only" }, all.Select(x => x.Name));
            Assert.All(all, x => Assert.Equal((9077, "Stream"), (x.IPTVId, x.Location)));
            var fields = all.Select(x => (x.TvId, x.Picture, x.Source, x.TypeMedia, x.GroupName)).ToList();
            Assert.Equal(("news1", "http://127.0.0.1:9/n1.png", Stream("tv5.m3u8"), TypesMedia.Hls, "News"), fields[0]);
            // Guide Only has no logo, so Picture is null; its source is its url-tvg, the .mpd
            // ending gives Dash, and having no group-title puts it in More.
            Assert.Equal(("guide", null, Stream("tv6.mpd"), TypesMedia.Dash, Say("Page_Title_More")), fields[3]);
        }

        [Fact]
        public void OnlySourcesEndingInM3uAreAcceptedAndOthersAreRefusedWithAMessage()
        {
            AppHost.Home();
            // Only ".m3u" is accepted, in any case; .m3u8, a query after .m3u, empty and null are
            // refused with message 121, and Source stays "".
            foreach (var text in new[] { "http://127.0.0.1/a.m3u", "http://127.0.0.1/A.M3U", "http://127.0.0.1/a.m3u8", "http://127.0.0.1/a.m3u?k=1", "", null })
            {
                var accepted = text != null && text.EndsWith(".m3u", StringComparison.OrdinalIgnoreCase);
                var refusals = Said("Dialog_Text_Message121");
                var source = new SourceIPTVPageViewModel { Type = (int)TypeIPTV.Remote };
                Clipboard.SetTextAsync(text).Wait();
                source.AddSourceCommand.Execute(null);
                Assert.Equal((accepted ? text : "", accepted ? refusals : refusals + 1), (source.Source, Said("Dialog_Text_Message121")));
            }

            // A file; then the picker cancelled, which keeps it.
            var file = new SourceIPTVPageViewModel();
            // A file ending ".M3u" is accepted; the null path that follows leaves the earlier
            // source in place.
            foreach (var path in new[] { "/sdcard/tv.M3u", null })
            {
                FilePicker.NextPath = path;
                file.AddSourceCommand.Execute(null);
            }
            Assert.Equal("/sdcard/tv.M3u", file.Source);
        }

        [Fact]
        public void FavouriteChannelsMatchBySourceAndChannelIdOrByIdWhenCustomAndTheListDropsTheOthers()
        {
            AppHost.Home();
            DataService.UpdateFavoriteChannel(new Channel { IPTVId = 9101, TvId = "same", IsFavorite = true });
            DataService.UpdateFavoriteChannel(new Channel { IPTVId = 9101, TvId = "dropped", IsFavorite = true });
            // Matching uses IPTVId and TvId only, so a different name still counts as the same
            // favourite.
            Assert.True(DataService.CheckFavoriteChannel(new Channel { IPTVId = 9101, TvId = "same", Name = "Renamed" }));
            Assert.False(DataService.CheckFavoriteChannel(new Channel { IPTVId = 9102, TvId = "same" }));
            Assert.False(DataService.CheckFavoriteChannel(new Channel { IPTVId = 9101, TvId = "other" }));
            DataService.UpdateFavoriteChannel(new Channel { IPTVId = 9101, TvId = "dropped", IsFavorite = false });
            var custom = new[] { new Channel { IsCustom = true, IsFavorite = true }, new Channel { IsCustom = true, IsFavorite = true } };
            custom.ToList().ForEach(x => DataService.UpdateChannel(x));
            custom[1].IsFavorite = false;
            DataService.UpdateFavoriteChannel(custom[1]);
            var gone = custom[1].Id;

            // Opens the app's database file directly to see rows that DataService does not list.
            using var db = new SQLite.SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "db_australiatv3.db3"));
            // Un-favouriting "dropped" leaves its row in place until the list is read.
            Assert.Equal(2, db.Table<Channel>().Count(x => x.IPTVId == 9101));
            var favorites = DataService.GetChannelFavorites();
            // The list shows the name passed in the check above, "Renamed".
            Assert.Equal(new[] { "Renamed" }, favorites.Where(x => x.IPTVId == 9101).Select(x => x.Name));
            Assert.Equal(new[] { custom[0].Id }, favorites.Select(x => x.Id).Intersect(custom.Select(x => x.Id)));
            // After the list was read, the un-favourited rows are gone from the table and only
            // "same" remains.
            Assert.Equal(new[] { "same" }, db.Table<Channel>().Where(x => x.IPTVId == 9101 || x.Id == gone).ToList().Select(x => x.TvId));
        }
    }
}
