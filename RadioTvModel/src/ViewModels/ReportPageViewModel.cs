/*
 * Lets the user report a problem with a station: the user picks one of three translated reasons,
 * and the choice is mapped back to a numeric petition id and sent with the station id, database
 * name and player id to the server's InsertReport endpoint. RadioTv must be set before the send
 * command runs, since its Id is read.
 */
namespace RadioTvModel.ViewModels
{ 
    using Models;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class ReportPageViewModel : BaseViewModel
    {
        public ReportPageViewModel()
        {
            // The translated labels are also the lookup keys that SendReportAction compares
            // against.
            Petitions = new List<string>
            {
                TranslateService.Translator("Dialog_Text_Item1"),
                TranslateService.Translator("Dialog_Text_Item2"),
                TranslateService.Translator("Dialog_Text_Item4")
            };
        }

        #region Properties
        public RadioTv RadioTv { get; set; }        
        public string Description { get; set; }
        public List<string> Petitions { get; set; }
        public string SelectedPetition { get; set; }
        #endregion

        #region Commands
        public ICommand SendReportCommand => new Command(SendReportAction);
        public ICommand BackCommand => new Command(async () => { await NavigationService.BackPage(true, true); });
        #endregion

        #region Methods
        private async void SendReportAction()
        {
            // Rejects a missing or foreign selection before building the report.
            if (Petitions.IndexOf(SelectedPetition) < 0)
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message7"));
                return;
            }

            // The same keys are translated again and compared by text, so the ids are 1, 2 and 4
            // as the labels' keys number them, not their list positions.
            int petition = 0;
            if (SelectedPetition == TranslateService.Translator("Dialog_Text_Item1"))
            {
                petition = 1;
            }
            else if (SelectedPetition == TranslateService.Translator("Dialog_Text_Item2"))
            {
                petition = 2;
            }
            else if (SelectedPetition == TranslateService.Translator("Dialog_Text_Item4"))
            {
                petition = 4;
            }

            var report = new Report() {
                DBRadioTv = AppService.DBName,
                Description = Description,
                PetitionId = petition,
                RadioTvId = RadioTv.Id,
                PlayerId = await NotificationService.GetPlayerId()
            };

            //Send report to server
            var response = await ApiService.GeneralPost<StatusReport>(report, "InsertReport");
            // A failed request and a server refusal each show their own message and keep the page
            // open.
            if (!response.IsSucces)
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message4"));
                return;
            }

            if (!response.Result.Status)
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message5"));
                return;
            }
            
            // Only on success does the page close before the thanks message.
            await NavigationService.BackPage(true, true);
            await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message6") + " 😊");
        }
        #endregion
    }
}
