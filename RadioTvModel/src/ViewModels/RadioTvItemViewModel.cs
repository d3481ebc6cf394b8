/*
 * Wraps a RadioTv model for list display: a selection flag, a favorite flag that writes through to
 * the model, an IPTV flag and the choice of picture. Opening an item takes two taps. The first tap
 * makes it MainViewModel's selected item, and tapping the item that is already selected, matched
 * by Id, navigates to its player page. Favorite changes are saved through RadioTvService and
 * reverted if the save fails.
 */
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class RadioTvItemViewModel : BaseViewModel<RadioTv>
    {
        #region Constructor
        public RadioTvItemViewModel(RadioTv model) : base(model) { }

        #endregion

        #region Properties

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool IsFavorite
        {
            // Reads and writes the model directly, so the model already holds the new value before
            // it is saved.
            get { return Model.Favorite; }
            set
            {
                Model.Favorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }



        private bool isIPTV;
        public bool IsIPTV
        {
            get { return isIPTV; }
            set { SetValue(ref isIPTV, value); }
        }
        public string Picture
        {
            get
            {
                // IPTV items always use the model's picture. Other items use a placeholder name
                // while MainViewModel.IsUpdateApp is true: "background_tv" for "tv" and
                // "background_radio" for every other type.
                return IsIPTV ? Model.Picture :( MainViewModel.GetInstance().IsUpdateApp ? (Model.Type == "tv" ? "background_tv" : "background_radio") : Model.Picture);
            }
        }
        #endregion

        #region Commands

        public ICommand OpenRadioTvCommand
        {
            get
            {
                return new Command(() => OpenRadioTvAction());
            }
        }

        public ICommand FavoriteCommand
        {
            get
            {
                return new Command(() => FavoriteAction());
            }
        }

        #endregion

        #region Methods

        private async void OpenRadioTvAction()
        {
            if (IsIPTV)
            {
                RadioTvItemViewModel radioTvSelected = MainViewModel.GetInstance().RadioTvSelected;
                if (radioTvSelected == null)
                {
                    MainViewModel.GetInstance().RadioTvSelected = this;
                    return;
                }

                // Comparing by Id means a different wrapper object for the same station still
                // counts as the second tap.
                if (radioTvSelected.Model.Id == Model.Id)
                {
                    await NavigationService.Navigate(Pages.TVPlayerPage);


                }
                else
                {
                    MainViewModel.GetInstance().RadioTvSelected = this;
                }
            }
            else
            {
                // Opening a non-IPTV item first clears the channel selected on the IPTV page.
                MainViewModel.GetInstance().IPTVPageViewModel.ChannelSelected = null;
                RadioTvItemViewModel radioTvSelected = MainViewModel.GetInstance().RadioTvSelected;
                if (radioTvSelected == null)
                {
                    MainViewModel.GetInstance().RadioTvSelected = this;
                    return;
                }

                if (radioTvSelected.Model.Id == Model.Id)
                {

                    // Types other than "radio" and "tv" stay selected but do not navigate.
                    if (Model.Type == "radio")
                    {
                        await NavigationService.Navigate(Pages.RadioPlayerPage);
                    }
                    else if (Model.Type == "tv")
                    {
                        await NavigationService.Navigate(Pages.TVPlayerPage);
                    }
                }
                else
                {
                    MainViewModel.GetInstance().RadioTvSelected = this;
                }
            }
        }

        private void FavoriteAction()
        {
            IsFavorite = !IsFavorite;
            // If the save returns false, the flag is flipped back, so the model matches what was
            // stored.
            if (!RadioTvService.UpdateFavoriteRadioTv(Model))
            {
                IsFavorite = !IsFavorite;
            }
        }

        #endregion
    }
}
