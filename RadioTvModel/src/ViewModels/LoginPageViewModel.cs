/*
 * Drives a two-step email login. The first Login tap asks the server whether the address is
 * already accepted. An unknown address gets an emailed code and sets IsCheckEmail, so the next tap
 * verifies that code instead. IsCheckEmail, IsSentCode and TimeResendCode are shared by the view
 * and a one-second countdown timer. After a correct code, both flags are cleared and the email
 * check runs again. Server calls raise IsLoading and clear it before returning.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {

        #region Properties        
        public string Email
        {
            get { return email; }
            set { SetValue(ref email, value); }
        }
        string email;
        public string Code
        {
            get { return code; }
            set { SetValue(ref code, value); }
        }
        string code;
        public bool IsCheckEmail
        {
            get { return isCheckEmail; }
            set { SetValue(ref isCheckEmail, value); }
        }
        bool isCheckEmail;
        public bool IsSentCode
        {
            get { return isSentCode; }
            set { SetValue(ref isSentCode, value); }
        }
        bool isSentCode;
        public TimeSpan TimeResendCode
        {
            get { return timeResendCode; }
            set { SetValue(ref timeResendCode, value); }
        }
        TimeSpan timeResendCode;

        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new Command. LoginAction picks its step from IsCheckEmail, so the
        /// same button serves both the email step and the code step.
        /// </summary>
        public ICommand LoginCommand
        {
            get { return new Command(LoginAction); }
        }
        /// <summary>
        /// This is the resend path. It calls the server even while the countdown is running, but
        /// SendCodeEmailUser only starts a timer again once IsSentCode has gone false.
        /// </summary>
        public ICommand SendCodeCommand
        {
            get { return new Command(async () => await SendCodeEmailUser()); }
        }
        #endregion

        #region Methods
        private async void LoginAction()
        {
            if (!IsCheckEmail)
            {
                await CheckUser();
            }
            else
            {
                await CheckCodeEmailUser();
            }
        }

        async Task CheckUser()
        {
            // Blank or malformed addresses stop here before any request, so IsLoading is never
            // raised for them.
            if (string.IsNullOrWhiteSpace(Email) || !IsValidEmail(Email))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message122"));
                return;
            }

            IsLoading = true;
            var response = await ApiService.GeneralGet<bool>(
                 new Dictionary<string, string>() { { "email", Email }, { "dataBase", "db_colombiatv" } }, "CheckUser");
            if (!response.IsSucces)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message123"));
                return;
            }

            // True means the address is already accepted: it is saved to settings, app data is
            // loaded and the main page opened. False falls through to sending a code.
            if (response.Result)
            {
                SettingService.User.Email = Email;
                await ((App)Application.Current).LoadDataApp();
                await NavigationService.Navigate(Pages.MainPage);
            }
            else
            {
                await SendCodeEmailUser();
            }
            IsLoading = false;
        }

        async Task SendCodeEmailUser()
        {
            IsLoading = true;
            var response = await ApiService.GeneralGet<bool?>(
                 new Dictionary<string, string>() { { "email", Email } ,{ "dataBase", "db_colombiatv" }}, "SendCodeEmailUser");
            if (!response.IsSucces)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message124"));
                return;
            }

            // This is set even when a countdown is already running, so the next Login tap always
            // goes to code verification after a successful send.
            IsCheckEmail = true;
            // A timer starts only when none is running, which keeps a single ticking timer. A
            // second send during the countdown leaves the remaining time unchanged.
            if (!IsSentCode)
            {
                TimeResendCode = TimeSpan.FromSeconds(30);
                IsSentCode = true;

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // The timer stops once a verified code has cleared IsSentCode or the time has
                    // run out. Starting from 30 seconds, 30 ticks bring it to zero, and the 31st
                    // tick clears IsSentCode and returns false to end the timer.
                    if (!IsSentCode || TimeResendCode <= TimeSpan.FromSeconds(0))
                    {
                        IsSentCode = false;
                        return false;
                    }

                    TimeResendCode = TimeResendCode - TimeSpan.FromSeconds(1);
                    return true; // True = Repeat again, False = Stop the timer
                });
            }
            IsLoading = false;
        }

        async Task CheckCodeEmailUser()
        {

            if (string.IsNullOrWhiteSpace(Email) || string.IsNullOrWhiteSpace(Code))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message125"));
                return;
            }


            if (!IsValidEmail(Email))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message122"));
                return;
            }

            IsLoading = true;
            var response = await ApiService.GeneralGet<bool>(
                 new Dictionary<string, string>() { { "email", Email },{ "playerId" , await NotificationService.GetPlayerId() }, { "code", Code }, { "dataBase", "db_colombiatv" } }, "CheckCodeEmailUser");
            if (!response.IsSucces)
            {
                IsLoading = false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message123"));
                return;
            }

            // Clearing IsSentCode makes a running timer stop on its next tick, and clearing
            // IsCheckEmail returns LoginAction to the email step. CheckUser then queries again; a
            // false answer there sends a fresh code and restarts a full countdown.
            if (response.Result)
            {
                IsSentCode = false;
                IsCheckEmail = false;
                await CheckUser();
            }
            else
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message126"));

            IsLoading = false;
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
