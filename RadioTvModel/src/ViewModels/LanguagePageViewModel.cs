/*
 * Lets the user pick the app language from the list TranslateService provides, with the active
 * language moved to the top. Saving asks for confirmation, stores the code in SettingService,
 * shows a message and goes back.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class LanguagePageViewModel : BaseViewModel
    {
        #region Attributes
        Language _currentLanguage;
        #endregion
        #region Propertes
        public LanguagePageViewModel()
        {
            // The list is built once, at construction, from the language active at that moment.
            LoadData();
        }
        public ObservableCollection<Language> Languages { get; set; }
        public Language CurrentLanguage
        {
            get { return _currentLanguage; }
            set { SetValue(ref _currentLanguage, value); }
        }
        public ICommand SaveLanguageCommand
        {
            get { return new Command(SaveLanguageAction); }
        }

        #endregion
        #region Methods
        async void SaveLanguageAction()
        {
            // If the user declines, nothing is saved and the page stays open.
            var exit =await DialogService.ShowConfirmationMessage(TranslateService.Translator("Dialog_Title_Confirmation"),
                TranslateService.Translator("Dialog_Text_Change_Language"), "", "");
            if (!exit) return;
            SettingService.Language = CurrentLanguage.LanguageCode;
            await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message111"));

            await NavigationService.BackPage(false);
        }

        public void LoadData()
        {
            Languages = new ObservableCollection<Language>(TranslateService.GetLanguages());
            CurrentLanguage = Languages.Where(x => x.LanguageCode == TranslateService.CurrentLanguageCode).FirstOrDefault();
            // Removing and reinserting the current language puts it first; for example, with [en,
            // es, fr] and es active, the list becomes [es, en, fr].
            Languages.Remove(CurrentLanguage);
            Languages.Insert(0, CurrentLanguage);
        }
        #endregion
    }
}
