/*
 * Keeps the stored notifications as one view model per row. The constructor loads them once from
 * the data store. Selecting a row runs that row's OpenCommand. Delete removes a row from the store
 * first, then from the list, and then asks the menu view model to recheck notifications.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RadioTvModel.Services;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// The stored notifications, newest first; selecting one opens it.
    /// </summary>
    public class NotificationsPageViewModel : BaseViewModel
    {
        #region Attributes
        private ObservableCollection<NotificationPageViewModel> notifications;
        private NotificationPageViewModel notificationSelected;
        #endregion

        #region Constructors
        public NotificationsPageViewModel()
        {
            LoadData();
        }
        #endregion

        #region Properties
        public ObservableCollection<NotificationPageViewModel> Notifications
        {
            get => notifications;
            set => SetValue(ref notifications, value);
        }

        public NotificationPageViewModel NotificationSelected
        {
            get => notificationSelected;
            set
            {
                SetValue(ref notificationSelected, value);
                // Opens on every non-null set, even if the value is the same as before. Null,
                // which OpenAction sets to clear the selection, opens nothing.
                value?.OpenCommand.Execute(null);
            }
        }
        #endregion

        #region Commands
        public ICommand DeleteCommand => new Command<NotificationPageViewModel>(Delete);
        #endregion

        #region Methods
        public void LoadData()
        {
            var list = DataService.GetNotifications();
            // A null result from the store becomes an empty collection, so Notifications is not
            // null after loading.
            Notifications = new ObservableCollection<NotificationPageViewModel>(
                list?.Select(x => new NotificationPageViewModel(x)) ?? Enumerable.Empty<NotificationPageViewModel>());
        }

        public void Delete(NotificationPageViewModel notification)
        {
            // The list and the menu change only when the store reports the delete succeeded. A
            // failed delete leaves the row in place.
            if (DataService.DeleteNotification(notification.Model.Id))
            {
                Notifications?.Remove(notification);
                    MainViewModel.GetInstance().MenuPageViewModel.CheckNotifications();
            }
        }
        #endregion
    }
}
