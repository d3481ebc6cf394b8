/*
 * Connects the OneSignal push library to the app and stores incoming notifications locally. Init
 * must run first: it picks the app ID by platform and registers the received and opened handlers.
 * A received notification is inserted through DataService, and the menu view model rechecks
 * notifications when the insert succeeds. An opened notification that has no stored record is
 * passed through the same received path. GetPlayerId asks the library for the device's push ID and
 * caches it in PlayerId.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

using Com.OneSignal;
using Com.OneSignal.Abstractions;

using RadioTvModel.Models;
using RadioTvModel.ViewModels;

namespace RadioTvModel.Services
{
    public static class NotificationService
    {
        public static string PlayerId;

        public static void Init()
        {
            OneSignal.Current.StartInit(GetOneSignalId())
                .HandleNotificationReceived(NotificationReceived)
                .HandleNotificationOpened(NotificationOpened)
                .InFocusDisplaying(OSInFocusDisplayOption.Notification)
                .EndInit();
        }

        static string GetOneSignalId()
        {
            // Only Android has a configured app ID; every other platform starts the library with
            // an empty string.
            if (Device.RuntimePlatform == Device.Android)
                return AppService.OneSignalId_Droid;
            else
                return "";
        }

        public static async Task<string> GetPlayerId() => PlayerId = (await OneSignal.Current.IdsAvailableAsync()).PlayerId;

        static void NotificationReceived(OSNotification notificationData)
        {
            try
            {
                var notification = new Notification
                {
                    Id = notificationData.androidNotificationId,
                    Title = notificationData.payload.title,
                    Message = notificationData.payload.body,
                    Url = notificationData.payload.launchURL,
                    Image = notificationData.payload.bigPicture,
                    Icon = notificationData.payload.largeIcon,
                    Created = System.DateTime.Now,
                };
                // CheckNotifications runs only when InsertNotification returns true. Any failure
                // while copying the payload or inserting is swallowed inside this callback.
                if (DataService.InsertNotification(notification))
                    MainViewModel.GetInstance().MenuPageViewModel.CheckNotifications();
            }
            catch { }
        }

        static async void NotificationOpened(OSNotificationOpenedResult notificationData)
        {
            var notification = DataService.GetNotification(notificationData.notification.androidNotificationId);
            // A notification opened before the received handler stored it is stored now and then
            // looked up again by its Android notification ID.
            if (notification == null)
            {
                NotificationReceived(notificationData.notification);
                notification = DataService.GetNotification(notificationData.notification.androidNotificationId);
            }
        }
    }
}
