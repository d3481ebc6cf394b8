/*
 * Checks how stations are listed: the home rows and their random carousel, the See More and See
 * All lists, the menu's radio entry, server search (including an unreachable server and late
 * answers), categories, favourites, the sort order of each row and the native ad slots. ShownList
 * waits for a loaded station page and copies its list, Tap presses a menu entry, and Type sets
 * search text on the phone's main thread. Tests that change SettingService values or server
 * behaviour set them back in finally blocks, because the app host and the test server are shared.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using Newtonsoft.Json.Linq;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class StationTests
    {
        static MainViewModel Main => AppHost.Main;

        static List<RadioTvItemViewModel> ShownList()
        {
            // Waits for the page, for loading to end and for at least one station, then returns a
            // copy, so later changes to the page's collection do not alter it.
            AppHost.Until(() => AppHost.Top is RadioTvsPage && !Main.RadioTvsPageViewModel.IsLoading && Main.RadioTvsPageViewModel.RadioTvs.Count > 0);
            return Main.RadioTvsPageViewModel.RadioTvs.ToList();
        }

        static void Tap(Pages page, string id = null) =>
            Main.MenuPageViewModel.MenuItems.First(x => x.Page == page && (id == null || x.Id == id)).NavigateCommand.Execute(null);

        [Fact]
        public void TheHomeRowsShowTheirStations()
        {
            AppHost.Home();

            var shown = Phone.ScreenText();
            Assert.Contains("Popular Radios", shown);
            Assert.Contains("Last Radios", shown);
            // The first station of the Last row shows by name.
            Assert.Contains(Main.HomePageViewModel.HomeItems.First(x => x.Model.Name == "Last").RadioTvs[0].Model.Name, shown);
            Assert.NotEmpty(Main.HomePageViewModel.RandomRadioTvs.RadioTvs);
        }

        [Fact]
        public void TheRandomCarouselTurnsOnceEveryThreeSecondsHoweverOftenTheHomeLoads()
        {
            AppHost.Home();
            for (var load = 0; load < 2; load++)
            {
                // IsLoaded is reset so that each LoadData call really loads the home page again,
                // twice on top of the first load.
                Main.HomePageViewModel.IsLoaded = false;
                Main.HomePageViewModel.LoadData().Wait();
            }

            var turns = 0;
            // Counts carousel turns only from here on.
            Main.HomePageViewModel.PropertyChanged += (sender, e) => turns += e.PropertyName == nameof(HomePageViewModel.IndexRandomCarousel) ? 1 : 0;
            System.Threading.Thread.Sleep(6500);
            // 6.5 s at one turn every 3 s gives 2 turns, and 3 allows a turn at the edge; a timer
            // added by each of the three loads would give about three times as many.
            Assert.InRange(turns, 2, 3);
        }

        [Fact]
        public void SeeMoreOnARowOpensTheWholeListSortedForThatRow()
        {
            AppHost.Home();
            Main.HomePageViewModel.HomeItems.First(x => x.Model.Name == "Populars").MoreCommand.Execute(null);

            var shown = ShownList();
            Assert.All(shown, x => Assert.Equal("tv", x.Model.Type));
            var tunings = shown.Select(x => x.Model.Tunings).ToList();
            Assert.Equal(4, tunings.Count);
            // The whole Populars list is sorted by tunings, largest first.
            Assert.Equal(tunings.OrderByDescending(x => x), tunings);
        }

        [Fact]
        public void SeeAllOpensTheStationsOfTheAppType()
        {
            AppHost.Home();
            Main.HomePageViewModel.AllRadioTvsCommand.Execute(null);

            Assert.All(ShownList(), x => Assert.Equal("tv", x.Model.Type));
            Assert.Equal(4, Main.RadioTvsPageViewModel.RadioTvs.Count);
        }

        [Fact]
        public void WithoutCategoriesTheRadioEntryOfTheMenuListsTheRadios()
        {
            AppHost.Home();
            OpenCategories("radio");
            AppHost.Home();
            // With no categories and the menu loaded again, the menu's radio entry opens a station
            // list instead of a category page.
            SettingService.Category = TypesCategory.None;
            try
            {
                Main.MenuPageViewModel.LoadMenu();
                Tap(Pages.RadioTvsPage, "radio");

                var shown = ShownList();
                Assert.Equal(4, shown.Count);
                Assert.All(shown, x => Assert.Equal("radio", x.Model.Type));
            }
            finally
            {
                SettingService.Category = TypesCategory.RadioTV;
                // The menu is rebuilt after restoring, so later tests find the category entries
                // again.
                Main.MenuPageViewModel.LoadMenu();
            }
        }

        static (RadioTvsPageViewModel List, SearchBar SearchBar) SeeAllWithItsSearchBar()
        {
            AppHost.Home();
            Main.HomePageViewModel.AllRadioTvsCommand.Execute(null);
            ShownList();
            // The search bar is found by its name on the page that is now on top.
            return (Main.RadioTvsPageViewModel, AppHost.Top.FindByName<SearchBar>("searchBar"));
        }

        // Typed as the phone's SearchBar does: on its main thread, not on the test runner's (which has a context of its own).
        static Task Type(SearchBar searchBar, string text) => Task.Run(() => Device.BeginInvokeOnMainThread(() => searchBar.Text = text));

        [Fact]
        public async Task TheSearchBarAsksTheServerAndClearingItRestoresTheList()
        {
            var (list, searchBar) = SeeAllWithItsSearchBar();

            await Type(searchBar, "sport");
            // The server answer replaces the list with the two matching stations.
            AppHost.Until(() => list.RadioTvs.Count == 2 && list.RadioTvs.All(x => x.Model.Name.Contains("Sport")));

            await Type(searchBar, "");
            // Empty text brings back the whole list of four.
            AppHost.Until(() => list.RadioTvs.Count == 4);
        }

        [Fact]
        public async Task ASearchWhileTheServerIsOutOfReachSaysSoAndTheNextOneFindsAgain()
        {
            var (list, searchBar) = SeeAllWithItsSearchBar();
            var mark = Phone.Lines.Length;

            // The test server stops answering until it is told to come back.
            AppHost.Put("/debug/down/true");
            try
            {
                await Type(searchBar, "sport");
                // Waits for the error alert raised after the mark, and for loading to end, before
                // reading the screen.
                AppHost.Until(() => Phone.Lines.Skip(mark).Any(x => x.StartsWith("alert: \"Error\"")) && !list.IsLoading);
                Assert.Contains("No Server Found", Phone.ScreenText());
            }
            finally
            {
                // Restored in finally so that the next search here, and later tests, reach the
                // server.
                AppHost.Put("/debug/down/false");
            }
            await Type(searchBar, "news");
            AppHost.Until(() => list.RadioTvs.Select(x => x.Model.Name).SequenceEqual(new[] { "Southern News TV" }));
            // A search that succeeds also removes the earlier message.
            Assert.DoesNotContain("No Server Found", Phone.ScreenText());
        }

        [Fact]
        public async Task ClearingTheSearchWhileItsAnswerIsLateKeepsTheWholeList()
        {
            var (list, searchBar) = SeeAllWithItsSearchBar();

            // The server delays each answer by 1500 ms.
            AppHost.Put("/debug/delay/1500");
            try
            {
                await Type(searchBar, "sport");
                // While the search waits on the server, the list is empty and loading.
                AppHost.Until(() => list.IsLoading && list.RadioTvs.Count == 0);
                await Type(searchBar, "");
                AppHost.Until(() => list.RadioTvs.Count == 4);
                // 2.5 s is longer than the 1.5 s delay, so the late answer to "sport" has arrived,
                // and the list still has to hold all four.
                await Task.Delay(2500);
                Assert.Equal(4, list.RadioTvs.Count);
            }
            finally
            {
                AppHost.Put("/debug/delay/0");
            }
        }

        static CategoryPageViewModel OpenCategories(string id)
        {
            Tap(Pages.CategoryPage, id);
            // Waits for the page and for at least one category.
            AppHost.Until(() => AppHost.Top is CategoryPage && Main.CategoryPageViewModel.Categories.Count > 0);
            return Main.CategoryPageViewModel;
        }

        [Fact]
        public void TheCategoriesComeInTheUsersLanguage()
        {
            AppHost.Home();
            var categories = OpenCategories("tv");

            // Sorted before comparing, so the order the server sends does not matter.
            Assert.Equal(new[] { "Kids", "News", "Sport" }, categories.Categories.Select(x => x.Text).OrderBy(x => x));
            // The Text of the categories already loaded follows the language at once, with no
            // reload.
            SettingService.Language = "es";
            try
            {
                Assert.Contains("Deportes", categories.Categories.Select(x => x.Text));
            }
            finally
            {
                SettingService.Language = string.Empty;
            }
        }

        [Fact]
        public void CategoriesShownWhileTheServerSeemedAwayAreListedOnceWhenThePageComesBack()
        {
            AppHost.Home();
            // Categories are loaded once while the server is reachable, and the page is then left.
            OpenCategories("tv");
            AppHost.Home();
            // With the server seen as away, the categories still show but the page is not marked
            // as loaded.
            Main.IsServerConnected = false;
            try
            {
                var categories = OpenCategories("tv");
                AppHost.Until(() => !categories.IsLoading);
                Assert.False(categories.IsLoaded);
                categories.Categories.First(x => x.Text == "Sport").OpenCategoryCommand.Execute(null);
                ShownList();

                var loads = 0;
                // Counts each replacement of the Categories list after coming back.
                categories.PropertyChanged += (sender, e) => loads += e.PropertyName == nameof(CategoryPageViewModel.Categories) ? 1 : 0;
                Phone.Back();
                AppHost.Until(() => AppHost.Top is CategoryPage && loads > 0 && !categories.IsLoading);
                // After the reload, each category is listed once and is not added a second time.
                Assert.Equal(new[] { "Kids", "News", "Sport" }, categories.Categories.Select(x => x.Text).OrderBy(x => x));
            }
            finally
            {
                Main.IsServerConnected = true;
            }
        }

        [Fact]
        public void ACategoryListsItsStations()
        {
            AppHost.Home();
            OpenCategories("tv").Categories.First(x => x.Text == "Sport").OpenCategoryCommand.Execute(null);

            // Sorted by name, so the order the server sends does not matter.
            Assert.Equal(new[] { "Metro Sport 2", "Outback Sport" }, ShownList().Select(x => x.Model.Name).OrderBy(x => x));
        }

        [Fact]
        public async Task TheCategorySearchOpensTheListWithItsSearchBar()
        {
            AppHost.Home();
            OpenCategories("tv").OpenSearchCommand.Execute(null);

            // The search opened from a TV category lists TV stations only.
            Assert.All(ShownList(), x => Assert.Equal("tv", x.Model.Type));
            await Type(AppHost.Top.FindByName<SearchBar>("searchBar"), "news");
            AppHost.Until(() => Main.RadioTvsPageViewModel.RadioTvs.Select(x => x.Model.Name).SequenceEqual(new[] { "Southern News TV" }));
        }

        [Fact]
        public void TheHeartKeepsAFavouriteAndTheNextHomeLoadUploadsItsCount()
        {
            AppHost.Home();
            var station = Main.HomePageViewModel.HomeItems.First(x => x.Model.Name == "Populars").RadioTvs.First();
            // The server's favourite count before the heart is tapped.
            var before = ServerFavorites(station.Model.Id);

            station.FavoriteCommand.Execute(null);
            AppHost.Until(() => station.IsFavorite);
            // The heart stores the station among the local favourites.
            Assert.Contains(((List<RadioTv>)DataService.GetFavoriteRadioTvs().Result), x => x.Id == station.Model.Id);

            Main.HomePageViewModel.IsLoaded = false;
            Main.HomePageViewModel.LoadData().Wait();
            // Reloading home uploads the new favourite, and the server's count goes up by one.
            Assert.Equal(before + 1, ServerFavorites(station.Model.Id));
            // Once uploaded, the station is no longer among the entries waiting to be sent.
            Assert.DoesNotContain(DataService.GetRadioTvsTracing(), x => x.Id == station.Model.Id);

            station.FavoriteCommand.Execute(null);
            AppHost.Until(() => !station.IsFavorite);
            Assert.DoesNotContain(((List<RadioTv>)DataService.GetFavoriteRadioTvs().Result), x => x.Id == station.Model.Id);
        }

        /// <summary>
        /// Reads the station's favourite count from the server's TV home data; First throws when
        /// the id is not there.
        /// </summary>
        static int ServerFavorites(int id) => (int)JObject.Parse(AppHost.Get("/RadioTv/v2/GetHomeData?type_app=tv"))["Result"]["RadioTvs"]
            .First(x => (int)x["Id"] == id)["Favorites"];

        [Fact]
        public void TheFavouritesPageListsThemByType()
        {
            AppHost.Home();
            OpenCategories("radio");
            // Opening the radio categories comes before the radio list is read from
            // RadioTvService; the two stations are picked from its lists by type.
            var radio = RadioTvService.CheckRadioTv(RadioTvService.RadioTvs[Types.Radio].First(x => x.Id == 2));
            var tv = RadioTvService.CheckRadioTv(RadioTvService.RadioTvs[Types.TV].First(x => x.Id == 7));
            AppHost.Home();
            radio.FavoriteCommand.Execute(null);
            tv.FavoriteCommand.Execute(null);
            AppHost.Until(() => radio.IsFavorite && tv.IsFavorite);
            try
            {
                Tap(Pages.FavoritePage);
                AppHost.Until(() => AppHost.Top is FavoritePage);
                var page = (FavoritePage)AppHost.Top;
                AppHost.Until(() => Main.FavoritePageViewModel.FavoriteRadioTvs.Any());
                // The first tab lists the TV favourites only.
                Assert.Equal(new[] { 7 }, Main.FavoritePageViewModel.FavoriteRadioTvs.Select(x => x.Model.Id));

                // Switching to the second tab loads the radio favourites.
                page.CurrentPage = page.Children[1];
                AppHost.Until(() => Main.FavoritePageViewModel.FavoriteRadioTvs.Any(x => x.Model.Id == 2));
                Assert.All(Main.FavoritePageViewModel.FavoriteRadioTvs, x => Assert.Equal("radio", x.Model.Type));
            }
            finally
            {
                // Tapping the hearts again removes both favourites, so other tests see none.
                radio.FavoriteCommand.Execute(null);
                tv.FavoriteCommand.Execute(null);
                AppHost.Until(() => !radio.IsFavorite && !tv.IsFavorite);
            }
        }
    
        [Fact]
        public void EachRowSortsTheListItsOwnWay()
        {
            AppHost.Start();
            var stations = new List<RadioTv>
            {
                new RadioTv { Id = 9101, Tunings = 5, Favorites = 0 },
                new RadioTv { Id = 9102, Tunings = 1, Favorites = 9 },
                new RadioTv { Id = 9103, Tunings = 3, Favorites = 1 }
            };
            var list = new RadioTvsPageViewModel(stations);
            int[] Sorted(string orderBy)
            {
                list.LoadData(stations, orderBy).Wait();
                // Ids are shifted by 9100, so 9101 reads as 1.
                return list.RadioTvs.Select(x => x.Model.Id - 9100).ToArray();
            }

            // Populars sorts by tunings, largest first: 5, 3, 1 gives 1, 3, 2.
            Assert.Equal(new[] { 1, 3, 2 }, Sorted("Populars"));
            // Favorites sorts by favourite count, largest first: 9, 1, 0 gives 2, 3, 1.
            Assert.Equal(new[] { 2, 3, 1 }, Sorted("Favorites"));
            // Last gives the given order reversed.
            Assert.Equal(new[] { 3, 2, 1 }, Sorted("Last"));
            Assert.Equal(new[] { 2, 1, 3 }, Sorted(null));
        }

        [Fact]
        public void NativeAdSlotsComeEverySeventhPlaceOnlyWhenNativeAdsAreOn()
        {
            AppHost.Start();
            var stations = Enumerable.Range(1, 15).Select(x => new RadioTv { Id = x }).ToList();

            // With no native ad id, no empty slot is added.
            Assert.DoesNotContain(null, RadioTvService.GetRadioTvsAds(stations));
            SettingService.NativeId = "native";
            try
            {
                var slots = RadioTvService.GetRadioTvsAds(stations).ToList();
                Assert.Equal(17, slots.Count);
                // Slots are the 7th and 15th places: six stations, a slot at 6, seven stations at
                // 7 to 13, a slot at 14, then the last two stations, which makes 15 + 2 = 17.
                Assert.Equal(new[] { 6, 14 }, Enumerable.Range(0, 17).Where(x => slots[x] == null));
                // Seven stations give seven entries, so no slot is added to a list that short.
                Assert.Equal(7, RadioTvService.GetRadioTvsAds(stations.Take(7)).Count());
            }
            finally
            {
                // An empty native ad id turns the slots off again for later tests.
                SettingService.NativeId = string.Empty;
            }
        }
    }
}
