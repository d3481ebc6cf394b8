/*
 * Represents one saved IPTV source in a list, with a two-letter badge, opening, editing and
 * deleting. Opening creates a GroupsPageViewModel for this source on MainViewModel and navigates
 * to the groups page. It then marks that view model as loading and clears the IPTV page's
 * selection, while the loading itself is started elsewhere. The menu compares the chosen label
 * with translated "edit" and "delete" strings. Deleting first stops playback when the selected
 * channel belongs to this source, and then reloads the IPTV list.
 */
namespace RadioTvModel.ViewModels
{
    using RadioTvModel.Models;
    using RadioTvModel.Services;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class IPTVItemViewModel : BaseViewModel<IPTV>
    {

        public IPTVItemViewModel(IPTV model) : base(model)
        {

        }

        public string TwoLetters => GetTwoLetter();

        #region  Command
        public ICommand MenuCommand => new Command(this.MenuAction);
        public ICommand OpenIPTVCommand => new Command(this.OpenIPTVAction);
        #endregion

        #region Methods
        private async void OpenIPTVAction()
        {
            MainViewModel.GetInstance().GroupsPageViewModel = new(this.Model);
            await NavigationService.Navigate(Pages.GroupsIPTVPage);
            // Set after navigation; GroupsPageViewModel.LoadData sets it back to false when it
            // finishes or fails.
            MainViewModel.GetInstance().GroupsPageViewModel.IsLoading = true;
            MainViewModel.GetInstance().IPTVPageViewModel.IPTVSelected = null;
        }

        private async void MenuAction()
        {
            string edit = TranslateService.Translator("Dialog_Text_Edit");
            string delete = TranslateService.Translator("Dialog_Text_Delete");
            string result = await DialogService.SelectActionMessage(Model.Name, new string[] { edit, delete });
            // A dismissed or empty choice does nothing; any other result is matched against the
            // translated labels.
            if (!string.IsNullOrWhiteSpace(result))
            {
                if (result == delete)
                {
                    if (await DialogService.ShowConfirmationMessage(
                        title: TranslateService.Translator("Dialog_Text_Delete"),
                        message: TranslateService.Translator("Dialog_Text_Message200")))
                    {
                        var channele = MainViewModel.GetInstance().IPTVPageViewModel.ChannelSelected;
                        // Playback is torn down only when the selected channel comes from this
                        // source. A missing player is replaced by a completed task so the await
                        // still works. Player, selected item and selected channel are cleared
                        // before the data is deleted.
                        if (channele != null && channele.Model.IPTVId == Model.Id)
                        {
                            await (MainViewModel.GetInstance().CurrentPlayerView?.PlayerService.Stop() ?? Task.CompletedTask);
                            MainViewModel.GetInstance().CurrentPlayerView = null;
                            MainViewModel.GetInstance().UpdateRadioTvSelected(null);
                            MainViewModel.GetInstance().IPTVPageViewModel.ChannelSelected = null;
                        }
                        DataService.DeleteIPTV(this.Model.Id);
                        // Reloads the IPTV page so the deleted source disappears from its list.
                        MainViewModel.GetInstance().IPTVPageViewModel.LoadData();
                    }
                }
                else if (result == edit)
                {
                    // Editing opens the source page with a new view model holding this IPTV model.
                    MainViewModel.GetInstance().SourceIPTVPageViewModel = new(this.Model);
                    await NavigationService.Navigate(Pages.SourceIPTVPage);
                }
            }
        }

        /// <summary>
        /// An empty or blank name gives "AB", and a one-character name is returned unchanged,
        /// without upper-casing. Longer names give their first two characters in upper case; for
        /// example, "news" gives "NE".
        /// </summary>
        private string GetTwoLetter()
        {
            if (string.IsNullOrWhiteSpace(this.Model.Name))
            {
                return "AB";
            }
            return this.Model.Name.Length == 1 ? this.Model.Name : this.Model.Name.Substring(0, 2).ToUpper();
        }
        #endregion
    }
}
