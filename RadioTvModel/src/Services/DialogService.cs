/*
 * Wraps the alert, confirmation, action-sheet and prompt dialogs of the current MainPage as
 * awaitable calls, putting translated labels on buttons the caller leaves blank.
 * Application.Current.MainPage must be set before any of these run.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RadioTvModel.Services
{
    public static class DialogService
    {
        public static async Task ShowMessage(string title, string message) =>
            await Application.Current.MainPage.DisplayAlert(title, message,
                TranslateService.Translator(Translate.Ok));

        public static async Task<bool> ShowConfirmationMessage(string title, string message, string ok = "", string
            no = "")
        {
            // A null, empty or whitespace label falls back to the translated Yes or No.
            ok = (string.IsNullOrWhiteSpace(ok) ? TranslateService.Translator(Translate.Yes) : ok);
            no = (string.IsNullOrWhiteSpace(no) ? TranslateService.Translator(Translate.No) : no);

            return await Application.Current.MainPage.DisplayAlert(title, message, ok, no);
        }

        public static async Task<string> SelectActionMessage(string title, params string[] options)
        {
            // Passing null for cancel and destroy shows only the given options.
            return await Application.Current.MainPage.DisplayActionSheet(title, null, null, options);
        }

        public static async Task<string> ShowPromptMessage(string title, string message, string placeholder = null,
            string ok = "",
            string no = "", Keyboard keyboard = null)
        {
            ok = (string.IsNullOrWhiteSpace(ok) ? TranslateService.Translator(Translate.Ok) : ok);
            no = (string.IsNullOrWhiteSpace(no) ? TranslateService.Translator(Translate.No) : no);

            // Xamarin.Forms returns null when the prompt is cancelled; -1 sets no length limit.
            return await Application.Current.MainPage.DisplayPromptAsync(title, message, ok, no, placeholder, -1,
                keyboard, "");
        }
    }
}
