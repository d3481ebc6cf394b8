/*
 * Wraps one stored Notification for both its list row and the detail page. Opening marks it read
 * in the data store, makes it the shared main view model's current notification, navigates to the
 * detail page and clears the list's selection. Deleting asks for confirmation, removes it through
 * the list view model, then goes back.
 */
using System;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// One notification: its list entry and the detail page.
    /// </summary>
    public class NotificationPageViewModel : BaseViewModel<Notification>
    {
        public NotificationPageViewModel(Notification model) : base(model) { }

        #region Properties
        public bool IsUrl => !string.IsNullOrWhiteSpace(Model.Url);

        public bool IsImage => !string.IsNullOrWhiteSpace(Model.Image);
        #endregion

        #region Commands
        public ICommand OpenCommand => new Command(OpenAction);

        public ICommand BackCommand => new Command(async () => await NavigationService.BackPage(true));

        public ICommand DeleteCommand => new Command(DeleteAction);

        public ICommand UrlCommand => new Command(async () => await Launcher.TryOpenAsync(new Uri(Model.Url)));
        #endregion

        #region Methods
        private async void OpenAction()
        {
            // The store is written only when the flag changes, so reopening an already-read
            // notification does no update.
            if (!Model.IsOpened)
            {
                Model.IsOpened = true;
                DataService.UpdateNotification(Model);
            }

            // This is set before navigating, so anything that reads the current notification from
            // the main view model during navigation sees this one.
            MainViewModel.GetInstance().NotificationPageViewModel = this;
            await NavigationService.Navigate(Pages.NotificationPage);
            // Once navigation is done, the selection is cleared, so a later tap on the same row
            // counts as a new selection. The list's setter opens nothing on null.
            MainViewModel.GetInstance().NotificationsPageViewModel.NotificationSelected = null;
        }

        private async void DeleteAction()
        {
            var answer = await DialogService.ShowConfirmationMessage(TranslateService.Translator(Translate.Confirmation),
                TranslateService.Translator("Dialog_Text_Delete"));
            if (!answer)
            {
                return;
            }

            // If the list view model is null, nothing is deleted, but the page still goes back.
            MainViewModel.GetInstance().NotificationsPageViewModel?.Delete(this);
            await NavigationService.BackPage(true);
        }
        #endregion
    }
}
