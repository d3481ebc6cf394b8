/*
 * Checks the notification flow end to end. A push is delivered through the OneSignal fake, stored
 * by DataService, counted on the menu entry, and listed, shown and deleted through the
 * notification view models. Stored notifications persist between tests, so one test reads the
 * stored count first and compares against it, while the other clears storage to start from zero.
 */
using System;
using System.Linq;
using AndroidHost;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using RadioTvModel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class NotificationsTests
    {
        /// <summary>
        /// Single fails the test if the notifications entry is missing or appears more than once.
        /// </summary>
        static MenuItemViewModel Entry => AppHost.Main.MenuPageViewModel.MenuItems.Single(x => x.Page == Pages.NotificationsPage);

        /// <summary>
        /// The body is always the title plus " news"; the link and image are optional and left null
        /// when not given.
        /// </summary>
        static void Push(int id, string title, string link = null, string image = null) => OneSignal.Deliver(new OSNotification
        {
            androidNotificationId = id,
            payload = new OSNotificationPayload { title = title, body = title + " news", launchURL = link, bigPicture = image }
        }, false);

        [Fact]
        public void ANotificationPushedIsCountedListedShownAndDeleted()
        {
            AppHost.Home();
            // Baseline count of notifications already stored.
            var count = DataService.GetNotifications().Count;
            Push(801, "Tonight", "http://127.0.0.1/tonight", "http://127.0.0.1/tonight.png");
            Push(802, "Tomorrow");
            App.MasterPage.IsPresented = true;
            var menu = Phone.ScreenText().ToList();
            // The badge is the screen text right after the "Notifications" title, and it must show
            // the baseline plus the two pushes.
            Assert.Equal((count + 2).ToString(), menu[menu.IndexOf("Notifications") + 1]);

            AppHost.OpenMenu(Pages.NotificationsPage);
            AppHost.Until(() => AppHost.Top is NotificationsPage);
            var list = AppHost.Main.NotificationsPageViewModel;
            Assert.Equal(new[] { "Notifications", "Tomorrow", "Tomorrow news" }, Phone.ScreenText().Take(3));
            // The newest push comes first: 802 is listed before 801.
            Assert.Equal(new[] { 802, 801 }, list.Notifications.Select(x => x.Model.Id).Take(2));

            // Index 1 is 801, the push that carries a link and an image.
            list.NotificationSelected = list.Notifications[1];
            AppHost.Until(() => AppHost.Top is NotificationPage);
            // Only this push has a link, and it shows the extra "More information" line; the push
            // without one shows just title and body.
            Assert.Equal(new[] { "Tonight", "Tonight news", "More information" }, Phone.ScreenText());
            Assert.Contains(AppHost.Top.Descendants().OfType<Image>(), x => x.IsVisible && (x.Source as UriImageSource)?.Uri.ToString() == "http://127.0.0.1/tonight.png");
            var shown = (NotificationPageViewModel)AppHost.Top.BindingContext;
            shown.UrlCommand.Execute(null);
            Assert.Equal("http://127.0.0.1/tonight", Launcher.Opened.Last().ToString());

            // The queued answer confirms the delete prompt.
            Phone.Answers.Enqueue("yes");
            shown.DeleteCommand.Execute(null);
            AppHost.Until(() => AppHost.Top is NotificationsPage);
            Assert.DoesNotContain(list.Notifications, x => x.Model.Id == 801);
            // After the deletion, the menu count drops from the baseline plus two to the baseline
            // plus one.
            Assert.Equal(count + 1, Entry.CountNotifications);

            list.NotificationSelected = list.Notifications[0];
            AppHost.Until(() => AppHost.Top is NotificationPage);
            Assert.Equal(new[] { "Tomorrow", "Tomorrow news" }, Phone.ScreenText());
            // Removes the remaining push so the stored count returns to where the test began.
            list.Delete(list.Notifications[0]);
        }

        [Fact]
        public void TheMenuCountsTheNotificationsOfTheLastThirtyDaysAndHidesANoughtCount()
        {
            AppHost.Home();
            // Starts from an empty store so the expected counts are absolute.
            DataService.GetNotifications().ForEach(x => DataService.DeleteNotification(x.Id));
            AppHost.Main.MenuPageViewModel.CheckNotifications();
            // A count of zero also hides the badge.
            Assert.Equal((0, false), (Entry.CountNotifications, Entry.IsNotification));

            Push(811, "One");
            Push(812, "Two");
            // Redelivering id 812 doesn't add a second entry, and 813, dated 31 days back, is left
            // out, so the count is 2.
            Push(812, "Two again");
            DataService.InsertNotification(new Notification { Id = 813, Title = "Old", Created = DateTime.Now.AddDays(-31) });
            AppHost.Main.MenuPageViewModel.CheckNotifications();
            Assert.Equal((2, true), (Entry.CountNotifications, Entry.IsNotification));

            var page = new NotificationsPageViewModel();
            // A fresh view model's deletions also update the menu entry, which shows the count is
            // kept apart from any one page.
            page.Notifications.ToList().ForEach(page.DeleteCommand.Execute);
            Assert.Equal((0, false), (Entry.CountNotifications, Entry.IsNotification));
        }
    }
}
