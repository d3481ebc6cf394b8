/*
 * Describes one side-menu entry: its title, icon, target page, and a notification count that turns
 * a flag on or off. Its navigate command first prepares state for some pages. For radio and TV it
 * builds a fresh RadioTvsPageViewModel or CategoryPageViewModel on MainViewModel, choosing the
 * type from Id. For the EPG entry it tries to launch another app, or else opens its store page.
 * After that it navigates to Page and clears the menu selection.
 */
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class MenuItemViewModel : BaseViewModel
    {
        #region Attributes
        private bool isNotification;
        private int countNotifications;
        #endregion

        #region Properties
        public string Id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public Pages Page { get; set; }
        public bool IsSetting { get; set; }
        public bool IsNotification
        {
            get => isNotification;
            set => SetValue(ref isNotification, value);
        }
        public int CountNotifications
        {
            get => countNotifications;
            set
            {
                SetValue(ref countNotifications, value);
                // Any non-zero count, negative included, turns the notification flag on.
                if (value == 0)
                    IsNotification = false;
                else
                    IsNotification = true;
            }
        }
        public ICommand NavigateCommand
        {
            get
            {
                return new Command(async () =>
                {
                    switch (Page)
                    {
                        case Pages.RadioTvsPage:
                            // Only an exact, case-sensitive "tv" gives the TV type; any other Id,
                            // such as "TV", gives Radio.
                            if (Id == "tv")
                                MainViewModel.GetInstance().RadioTvsPageViewModel =
                                    new RadioTvsPageViewModel(Types.TV);
                            else
                                MainViewModel.GetInstance().RadioTvsPageViewModel =
                                    new RadioTvsPageViewModel(Types.Radio);
                            // The list view model is loaded here, before navigation; the category
                            // view model below is created but not loaded.
                            MainViewModel.GetInstance().RadioTvsPageViewModel.LoadData();
                            break;
                        case Pages.CategoryPage:
                            if (Id == "tv")
                               MainViewModel.GetInstance().CategoryPageViewModel =
                                    new CategoryPageViewModel(Types.TV);
                            else
                                MainViewModel.GetInstance().CategoryPageViewModel =
                                    new CategoryPageViewModel(Types.Radio);
                            break;
                        case Pages.EPGAction:
                            string namePack = SettingService.EPGPackName;
                            try
                            {
                                // Throwing when the app cannot be launched sends this case into
                                // the same catch used for launch failures, so both fall back to
                                // the store link.
                                if (DependencyService.Get<ILauncher>().CanLaunch(namePack))
                                    await DependencyService.Get<ILauncher>().Launch(namePack);
                                else
                                    throw new Exception();
                            }
                            catch
                            {
                                // Off Android there is no store page to open.
                                string url = RadioTvService.GetUrlStoreApp(namePack);
                                if (!string.IsNullOrEmpty(url))
                                    await Launcher.TryOpenAsync(new Uri(url));
                            }

                   
                         break;
                    }
                    // This runs for every Page, the EPG entry included, after any setup above has
                    // finished.
                    await NavigationService.Navigate(Page);
                    // Clearing the selection lets the same menu entry be chosen again.
                    MainViewModel.GetInstance().MenuPageViewModel.MenuSelected = null;
                });
            }
        }
        #endregion
    }
}
