using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class MorePageViewModel : BaseViewModel
    {
        #region Constructors
        public MorePageViewModel() { }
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
        async void PaymentProAction(object obj)
        {
            try
            {
                var answer = await DialogService.ShowConfirationMessage(TranslateService.Translator(Translate.Information),
                        TranslateService.Translator("Dialog_Text_Message129"), TranslateService.Translator("Dialog_Text_Buy"),
                        TranslateService.Translator("Dialog_Text_Later"));
                if (!answer) return;

                IsLoading = true;
                await NavigationService.Navigate(Popups.PaymentPopup);
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), ex.Message);
            }
        }
        public async void PaymentResult()
        {
            await ApiService.GeneralPost<User>(null, "Payment",
                 new Dictionary<string, string>() { { "playerId", await NotificationService.GetPlayerId() },{ "dataBase", "db_colombiatv" } });
            IsPro = true;
            MainViewModel.GetInstance().AdUpdateStatus();
            await NavigationService.NavigatorBackPopup(true);
            IsLoading = false;
            await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message130"));
        }

        public void LoadMenu()
        {
            MenuItems = new ObservableCollection<MenuItemViewModel>();

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Page_Title_Home"),
                Icon = "ic_home",
                Page = Pages.HomePage,
            });

            if (SettingService.TypeApp != Types.Radio)
            {
                MenuItems.Add(new MenuItemViewModel
                {
                    Title = TranslateService.Translator(Translate.TV),
                    Icon = "ic_television",
                    Page = SettingService.Category == TypesCategory.TV || SettingService.Category == TypesCategory.RadioTV ?
                    Pages.SearchPage : Pages.TVsPage
                });

                MenuItems.Add(new MenuItemViewModel
                {
                    Title = "IPTV",
                    Icon = "ic_iptv.png",
                    Page = Pages.IPTVPage
                });
            }

            if (SettingService.TypeApp != Types.TV)
            {
                MenuItems.Add(new MenuItemViewModel
                {
                    Title = TranslateService.Translator(Translate.Radio),
                    Icon = "ic_radio",
                    Page = SettingService.Category == TypesCategory.Radio || SettingService.Category == TypesCategory.RadioTV ?
                    Pages.SearchPage : Pages.RadiosPage,
                });
            }

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator(Translate.Favorite),
                Icon = "ic_favorite_page.png",
                Page = Pages.FavoritePage
            });



            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Theme"),
                Icon = "ic_theme",
                Page = Pages.ThemePage,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Language"),
                Icon = "ic_language",
                Page = Pages.LanguagePage,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Share"),
                Icon = "ic_share",
                Page = Pages.ShareAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Rate"),
                Icon = "ic_rate",
                Page = Pages.RateAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Contact"),
                Icon = "ic_email",
                Page = Pages.ContactAction,
                IsSetting = true,
            });

            MenuItems.Add(new MenuItemViewModel
            {
                Title = TranslateService.Translator("Menu_Item_Privacy"),
                Icon = "ic_policy",
                Page = Pages.PrivacyPage,
                IsSetting = true,
            });

            OnPropertyChanged(nameof(MenuItems));
        }
        #endregion

    }
}
