/*
 * Builds and runs the side menu. LoadMenu fills MenuItems according to the app type, category and
 * EPG settings, and setting MenuSelected runs the chosen item's navigation command. The upgrade
 * flow is split in two: PaymentProAction confirms with the user and opens the payment popup, and
 * PaymentResult later records the payment with the server, marks the app as pro, refreshes ad
 * status and pops the page. IsPro has no field of its own; it reads and writes
 * SettingService.IsPro directly.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.Views.Popups;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class MenuPageViewModel : BaseViewModel
    {
        #region Constructors
        public MenuPageViewModel() { }
        #endregion

        #region Properties    
        public ObservableCollection<MenuItemViewModel> MenuItems
        {
            get { return _menuItems; }
            set { SetValue(ref _menuItems, value); }
        }
        ObservableCollection<MenuItemViewModel> _menuItems;
        public MenuItemViewModel MenuSelected
        {
            get => _menuSelected;
            // Selecting an item navigates straight away. A null value, as when the selection is
            // cleared, is stored without navigating.
            set
            {
                SetValue(ref _menuSelected, value);
                value?.NavigateCommand.Execute(null);
            }
        }
        MenuItemViewModel _menuSelected;
        public bool IsPro
        {
            get
            {
                if (SettingService.IsPro)
                    return true;
                else
                    return false;
            }
            // With no backing field there is nothing for SetValue to compare, so the value is
            // written to settings and the change is announced by hand.
            set
            {
                SettingService.IsPro = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand PaymentProCommand
        {
            get => new Command(PaymentProAction);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Declining the confirmation returns before anything changes. IsLoading is raised as the
        /// popup opens and left set; PaymentResult or the catch block clears it.
        /// </summary>
        async void PaymentProAction(object obj)
        {
            try
            {
                var answer = await DialogService.ShowConfirmationMessage(TranslateService.Translator(Translate.Information),
                        TranslateService.Translator("Dialog_Text_Message129"), TranslateService.Translator("Dialog_Text_Buy"),
                        TranslateService.Translator("Dialog_Text_Later"));
                if (!answer) return;

                IsLoading = true;
                await App.Navigator.Navigation.PushPopupAsync(new PaymentPopup());
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), ex.Message);
            }
        }
        /// <summary>
        /// Runs after a payment. The server call carries the notification player id; then IsPro is
        /// set, ad status is refreshed through MainViewModel and the current page is popped. Only
        /// after that does the loading flag clear and the information message show.
        /// </summary>
        public async void PaymentResult()
        {
            await ApiService.GeneralPost<User>(null, "Payment",
                 new Dictionary<string, string>() { { "playerId", await NotificationService.GetPlayerId() },{ "dataBase", "db_colombiatv" } });
            IsPro = true;
            MainViewModel.GetInstance().AdUpdateStatus();
            await NavigationService.BackPage(true);
            IsLoading = false;
            await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message130"));
        }

        /// <summary>
        /// Replaces the whole list, with entries shown in the order added. For example, a Radio app
        /// with category Radio and EPG off gets Home, Radio (to CategoryPage), Favorite,
        /// Notifications and the six settings entries, ten in all.
        /// </summary>
        public void LoadMenu()
        {
            MenuItems = new ObservableCollection<MenuItemViewModel>();

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Page_Title_Home"),
                Icon = "\uDB80\uDEDC",
                Page = Pages.HomePage,
            });

            // Any type other than Radio gets TV and IPTV, and any type other than TV gets the
            // radio entry below. A type that is neither therefore gets all three.
            if (SettingService.TypeApp != Types.Radio)
            {
                // The TV entry opens CategoryPage only when the category setting is TV or RadioTV;
                // otherwise it goes straight to RadioTvsPage. The radio entry below follows the
                // same rule with Radio.
                MenuItems.Add(new MenuItemViewModel
                {
                    Id = "tv",
                    Title = TranslateService.Translator(Translate.TV),
                    Icon = "\uDB81\uDD02",
                    Page = SettingService.Category == TypesCategory.TV || SettingService.Category == TypesCategory.RadioTV ?
                    Pages.CategoryPage : Pages.RadioTvsPage
                });

                MenuItems.Add(new MenuItemViewModel
                {
                    Title = "IPTV",
                    Icon = "\uDB81\uDC11",
                    Page = Pages.IPTVPage
                });
            }

            if (SettingService.TypeApp != Types.TV)
            {
                MenuItems.Add(new MenuItemViewModel
                {
                    Id = "radio",
                    Title = TranslateService.Translator(Translate.Radio),
                    Icon = "\uDB81\uDC39",
                    Page = SettingService.Category == TypesCategory.Radio || SettingService.Category == TypesCategory.RadioTV ?
                    Pages.CategoryPage : Pages.RadioTvsPage,
                });
            }

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator(Translate.Favorite),
                Icon = "\uDB80\uDED1",
                Page = Pages.FavoritePage
            });

            // EPG is listed only when the EPG setting is on.
            if (SettingService.IsEPG)
            {
                MenuItems.Add(new MenuItemViewModel
                {
                    Title = "EPG",
                    Icon = "\uDB83\uDE1D",
                    Page = Pages.EPGAction
                });
            }

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Notifications"),
                Icon = "\uDB80\uDC9A",
                Page = Pages.NotificationsPage
            });

            // Entries from here on carry IsSetting = true, which sets them apart from the content
            // entries above.
            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Theme"),
                Icon = "\uDB80\uDFD8",
                Page = Pages.ThemePage,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Language"),
                Icon = "\uDB81\uDDCA",
                Page = Pages.LanguagePage,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Share"),
                Icon = "\uDB81\uDC97",
                Page = Pages.ShareAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Rate"),
                Icon = "\uDB81\uDCCE",
                Page = Pages.RateAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Contact"),
                Icon = "\uDB80\uDDEE",
                Page = Pages.ContactAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Privacy"),
                Icon = "\uDB81\uDC98",
                Page = Pages.PolicyPage,
                IsSetting = true,
            });

            // This runs after the list is built, so the notifications entry exists to receive its
            // count.
            CheckNotifications();
            OnPropertyChanged(nameof(MenuItems));
        }

        /// <summary>
        /// Shows the count of stored notifications on the notifications entry.
        /// </summary>
        public void CheckNotifications()
        {
            // Does nothing when LoadMenu has not run (MenuItems is null) or no entry targets
            // NotificationsPage. A null notifications list counts as zero.
            var item = MenuItems?.FirstOrDefault(x => x.Page == Pages.NotificationsPage);
            if (item != null)
            {
                item.CountNotifications = DataService.GetNotifications()?.Count ?? 0;
            }
        }
        #endregion

    }
}
