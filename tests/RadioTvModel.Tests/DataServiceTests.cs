/*
 * Exercises DataService directly against the app's SQLite store. It covers favourites and recents
 * filtered by SettingService.TypeApp, the upsert of stations with their Urls, tracing counters,
 * the notification purge and its order, and the insert-then-update of channels and IPTV sources.
 * The running app uses the same store, so each test works in its own id range (9001–9010, 9020,
 * 9031–9033, 9041–9042) and filters results to that range. Several tests set the static
 * SettingService.TypeApp before reading, because the lists depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RadioTvModel.Models;
using RadioTvModel.Services;
using SQLite;
using Xunit;

namespace RadioTvModel.Tests
{
    public class DataServiceTests
    {
        static RadioTv Station(int id, string type, bool favorite = true, int status = 1) => new RadioTv
        {
            Id = id,
            Name = "Station " + id,
            Type = type,
            Favorite = favorite,
            Status = status,
            Urls = new List<Url> { new Url("http://127.0.0.1/" + id, TypesMedia.Hls, false) }
        };

        /// <summary>
        /// Casts the task's result, so GetFavoriteRadioTvs must yield a List&lt;RadioTv&gt; at run
        /// time. Only ids 9001–9009 are kept, which leaves out 9010 and the app's own stations.
        /// </summary>
        static List<int> FavoriteIds() =>
            ((List<RadioTv>)DataService.GetFavoriteRadioTvs().Result).Select(x => x.Id).Where(x => x > 9000 && x < 9010).ToList();

        [Fact]
        public void FavoritesFollowTheAppTypeAndLeaveHiddenOnesOut()
        {
            DataService.UpdateFavoriteRadioTv(Station(9001, "radio"));
            DataService.UpdateFavoriteRadioTv(Station(9002, "tv"));
            // With status 0 (9003) and not favourite (9004), these two must never be listed,
            // whatever the type.
            DataService.UpdateFavoriteRadioTv(Station(9003, "radio", status: 0));
            DataService.UpdateFavoriteRadioTv(Station(9004, "radio", favorite: false));

            SettingService.TypeApp = Types.Radio;
            Assert.Equal(new[] { 9001 }, FavoriteIds());
            SettingService.TypeApp = Types.TV;
            Assert.Equal(new[] { 9002 }, FavoriteIds());
            SettingService.TypeApp = Types.RadioTV;
            // Sorted because this test does not rely on the order of the combined list.
            Assert.Equal(new[] { 9001, 9002 }, FavoriteIds().OrderBy(x => x));
        }

        [Fact]
        public void FavoriteUpsertKeepsTheServerFieldsAndTheUrls()
        {
            DataService.UpdateFavoriteRadioTv(Station(9010, "tv"));
            var fresh = Station(9010, "tv");
            fresh.Name = "Renamed";
            fresh.Tunings = 42;
            fresh.Urls = new List<Url> { new Url("http://127.0.0.1/a", TypesMedia.Dash, false), new Url("http://127.0.0.1/b", TypesMedia.Default, false) };
            // Same id again: the asserts below show that the name, the tunings and the whole url
            // list are replaced by this call's values, in the given order.
            DataService.UpdateFavoriteRadioTv(fresh);

            // 9010 is a "tv" station, so the app type must be TV for it to be listed.
            SettingService.TypeApp = Types.TV;
            var stored = ((List<RadioTv>)DataService.GetFavoriteRadioTvs().Result).Single(x => x.Id == 9010);
            Assert.Equal("Renamed", stored.Name);
            Assert.Equal(42, stored.Tunings);
            Assert.Equal(new[] { "http://127.0.0.1/a", "http://127.0.0.1/b" }, stored.Urls.Select(x => x.Source));
            Assert.Equal(TypesMedia.Dash, stored.Urls[0].Type);
        }

        [Fact]
        public void RecentsFollowTheAppTypeNewestFirstAndACombinedAppHasBoth()
        {
            // Keeps only ids 9041–9049, so stations the app itself tuned are ignored.
            List<int> Recent() => DataService.GetRecentRadioTv().Select(x => x.Id).Where(x => x > 9040 && x < 9050).ToList();
            DataService.UpdateTuningRadioTv(Station(9041, "radio"));
            DataService.UpdateTuningRadioTv(Station(9042, "tv"));
            try
            {
                SettingService.TypeApp = Types.Radio;
                Assert.Equal(new[] { 9041 }, Recent());
                SettingService.TypeApp = Types.TV;
                Assert.Equal(new[] { 9042 }, Recent());
                SettingService.TypeApp = Types.RadioTV;
                // 9042 was tuned after 9041, so in the combined app it comes first.
                Assert.Equal(new[] { 9042, 9041 }, Recent());
                Assert.Equal(new[] { 9042, 9041 }, DataService.GetRecentRadioTvIds().Where(x => x > 9040 && x < 9050));
            }
            finally
            {
                // Removes both rows so the recents stay free of them for later runs.
                DataService.DeleteRadioTv(9041);
                DataService.DeleteRadioTv(9042);
            }
        }

        [Fact]
        public void TracingCountersAddUpAndReset()
        {
            // Updates add to the stored counters: tunings 1 + 2 + 0 = 3 and favourites 0 + 1 − 1 =
            // 0.
            DataService.UpdateRadioTvTracing(new RadioTvTracing { Id = 9020, Tunings = 1 });
            DataService.UpdateRadioTvTracing(new RadioTvTracing { Id = 9020, Tunings = 2, Favorites = 1 });
            DataService.UpdateRadioTvTracing(new RadioTvTracing { Id = 9020, Favorites = -1 });

            var tracing = DataService.GetRadioTvsTracing().Single(x => x.Id == 9020);
            Assert.Equal(3, tracing.Tunings);
            Assert.Equal(0, tracing.Favorites);

            // After the clean, the 9020 row is gone entirely rather than reset to zero.
            Assert.True(DataService.CleanRadioTvsTracing());
            Assert.DoesNotContain(DataService.GetRadioTvsTracing(), x => x.Id == 9020);
        }

        [Fact]
        public void OldNotificationsArePurgedAndTheRestComeNewestFirst()
        {
            // Is 31 days old; reading the list purges it, and GetNotification then returns null,
            // so it is removed from the store and not just filtered out.
            DataService.InsertNotification(new Notification { Id = 9031, Title = "old", Created = DateTime.Now.AddDays(-31) });
            DataService.InsertNotification(new Notification { Id = 9032, Title = "older", Created = DateTime.Now.AddDays(-2) });
            DataService.InsertNotification(new Notification { Id = 9033, Title = "newer", Created = DateTime.Now.AddHours(-1) });

            var ids = DataService.GetNotifications().Select(x => x.Id).Where(x => x > 9030).ToList();

            // Newest first: created 1 hour ago (9033) before 2 days ago (9032).
            Assert.Equal(new[] { 9033, 9032 }, ids);
            Assert.Null(DataService.GetNotification(9031));
        }

        [Fact]
        public void ChannelsAndSourcesAreInsertedAtIdZeroAndUpdatedAfter()
        {
            var channel = new Channel { Name = "Custom", Source = "http://127.0.0.1/c.m3u8", IsCustom = true, IsFavorite = true };
            // Id 0 means insert; UpdateChannel writes the new id back into the object, so the next
            // call updates that same row, and Assert.Single confirms there is only one row.
            Assert.True(DataService.UpdateChannel(channel));
            Assert.NotEqual(0, channel.Id);
            channel.Name = "Custom 2";
            DataService.UpdateChannel(channel);
            Assert.Single(DataService.GetChannelFavorites(), x => x.Id == channel.Id && x.Name == "Custom 2");

            var iptv = new IPTV { Name = "List", Source = "/tmp/list.m3u", Type = TypeIPTV.Local };
            // Follows the same rule as channels: inserted at id 0, and updated in place once it
            // has an id.
            DataService.UpdateIPTV(iptv);
            Assert.NotEqual(0, iptv.Id);
            iptv.Name = "List 2";
            DataService.UpdateIPTV(iptv);
            Assert.Single(DataService.GetIPTVs(), x => x.Id == iptv.Id && x.Name == "List 2");
        }
    }
}
