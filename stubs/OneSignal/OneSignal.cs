// Stands in for the OneSignal push SDK: the init builder, a player id kept in Preferences, and Deliver() to push a notification.
using System;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;
using Xamarin.Essentials;

namespace Com.OneSignal
{
    public sealed class OneSignal : IOneSignal
    {
        const string PlayerIdKey = "OneSignal.PlayerId";
        NotificationReceived received;
        NotificationOpened opened;

        public static IOneSignal Current { get; } = new OneSignal();

        public string AppId { get; private set; }

        public XamarinBuilder StartInit(string appId) => new XamarinBuilder(appId);

        public void IdsAvailable(Action<string, string> callback)
        {
            string id;
            lock (PlayerIdKey)
            {
                // The player id is a GUID made on the first call and kept under PlayerIdKey, and
                // pushToken is always null, while the real SDK gets both from OneSignal's servers
                // after registration.
                id = Preferences.Get(PlayerIdKey, string.Empty);
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString();
                    Preferences.Set(PlayerIdKey, id);
                }
            }
            callback(id, null);
        }

        /// <summary>
        /// Delivers a notification as the push service would: the received handler runs, then the opened one when opened.
        /// </summary>
        public static void Deliver(OSNotification notification, bool opened)
        {
            var current = (OneSignal)Current;
            current.received?.Invoke(notification);
            if (opened)
                current.opened?.Invoke(new OSNotificationOpenedResult { notification = notification });
        }

        internal void EndInit(XamarinBuilder builder)
        {
            AppId = builder.AppId;
            received = builder.Received;
            opened = builder.Opened;
        }
    }
}

namespace Com.OneSignal.Abstractions
{
    public interface IOneSignal
    {
        XamarinBuilder StartInit(string appId);

        void IdsAvailable(Action<string, string> callback);
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public class XamarinBuilder
    {
        internal XamarinBuilder(string appId) => AppId = appId;

        internal string AppId { get; }
        internal NotificationReceived Received { get; private set; }
        internal NotificationOpened Opened { get; private set; }

        public XamarinBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            Received = handler;
            return this;
        }

        public XamarinBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            Opened = handler;
            return this;
        }

        /// <summary>
        /// Accepted and ignored: this stand-in shows nothing.
        /// </summary>
        public XamarinBuilder InFocusDisplaying(OSInFocusDisplayOption display) => this;

        public void EndInit() => ((OneSignal)OneSignal.Current).EndInit(this);
    }

    public class PlayerIds
    {
        public string PlayerId { get; set; }
    }

    public static class OneSignalExtensions
    {
        public static Task<PlayerIds> IdsAvailableAsync(this IOneSignal oneSignal)
        {
            var result = new TaskCompletionSource<PlayerIds>();
            oneSignal.IdsAvailable((playerId, pushToken) => result.TrySetResult(new PlayerIds { PlayerId = playerId }));
            return result.Task;
        }
    }

    public class OSNotification
    {
        public int androidNotificationId;
        public OSNotificationPayload payload;
    }

    public class OSNotificationPayload
    {
        public string title;
        public string body;
        public string launchURL;
        public string bigPicture;
        public string largeIcon;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }
}
