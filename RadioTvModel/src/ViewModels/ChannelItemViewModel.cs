/*
 * Represents one IPTV channel in a list. Opening a regular channel goes straight back to the
 * player page if it is already the selected channel. Otherwise it becomes a single-URL "tv"
 * RadioTv that is played through RadioTvItemViewModel's open command. A custom channel first asks
 * whether to open or edit it. Selection changes are pushed to the M3U popup, and the favorite
 * toggle is undone when saving it fails.
 */
using System;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class ChannelItemViewModel : BaseViewModel<Channel>
    {

        private bool isSelected;

        public ChannelItemViewModel(Channel model) : base(model) { }


        /// <summary>
        /// Every assignment, even an unchanged one, asks the M3U popup to update its selected
        /// items.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                SetValue(ref isSelected, value);
                MainViewModel.GetInstance().M3UPopupViewModel.UpdateSelectedIPTVs();
            }
        }

        /// <summary>
        /// The flag lives on the Channel model, so it travels with that object and this wrapper
        /// only adds the notification.
        /// </summary>
        public bool IsFavorite
        {
            get => Model.IsFavorite;
            set
            {
                Model.IsFavorite = value;
                OnPropertyChanged();
            }
        }

        public string Picture => Model.Picture;

        public ICommand OpenRadioTvCommand { get { return new Command(OpenRadioTvAction); } }
        public ICommand FavoriteCommand { get { return new Command(FavoriteAction); } }

        #region Pulsaciones

        /// <summary>
        /// Two items are equal when both TvId and IPTVId match. For null or a non-channel argument
        /// the cast gives null, the member access throws, and the catch returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {

                ChannelItemViewModel other = obj as ChannelItemViewModel;

                if (other.Model.TvId == Model.TvId &&
                    other.Model.IPTVId == Model.IPTVId)
                    return true;
                else
                    return false;

            }
            catch 
            {
                return false;
            }

        }

        #endregion


        private async void OpenRadioTvAction()
        {
            if (!Model.IsCustom)
            {

                // IPTVPageViewModel.ChannelSelected holds the item last opened, which the shortcut
                // below compares against.
                ChannelItemViewModel itemSelected = MainViewModel.GetInstance().IPTVPageViewModel.ChannelSelected;

                //simepre esta seleccionado si son iguales y ya esta abierto
                if (itemSelected != null &&
                   itemSelected.Model.TvId == Model.TvId &&
                   itemSelected.Model.IPTVId == Model.IPTVId &&
                   (!itemSelected.Model.IsCustom || itemSelected.Model.Id == Model.Id))
                {
                    //en caso de ser iguales navegar directamente
                    await NavigationService.Navigate(Pages.TVPlayerPage);
                    return;
                }

                // Clears the current player view before a different channel starts.
                MainViewModel.GetInstance().CurrentPlayerView = null;

                // The channel's fields are copied into a RadioTv with type "tv", Status 1 and a
                // single Url built from Source and TypeMedia.
                RadioTv radiotv = new RadioTv
                {

                    Id = Model.Id,
                    Channel = Model.TvId,
                    Picture = Model.Picture,
                    Location = Model.Location,
                    Name = Model.Name,
                    Type = "tv",
                    Status = 1,
                    Urls = new System.Collections.Generic.List<Url> {
                        new Url( Model.Source,Model.TypeMedia,false)
                    }
                };



                // Recorded as selected before opening, so tapping the same channel again takes the
                // shortcut above.
                MainViewModel.GetInstance().IPTVPageViewModel.ChannelSelected = this;

               // Playback reuses RadioTvItemViewModel's open logic by running its command
               // directly, with IsIPTV set on that item.
               var radioTvItemView = new RadioTvItemViewModel(radiotv) { IsIPTV = true };

                radioTvItemView.OpenRadioTvCommand.Execute(null);


            }
            else
            {
                //MANEJAR OPCIONES DE CANALES PERSONALIZADOS

                string open = TranslateService.Translator("Dialog_Text_Open");
                string edit = TranslateService.Translator("Dialog_Text_Edit");

                string result = await DialogService.SelectActionMessage(Model.Name,
                    new string[] { open, edit });

                // A blank result, such as a dismissed dialog, does nothing.
                if (string.IsNullOrWhiteSpace(result)) return;


                //ABRIR
                if (result == open)
                {
                    //esto esta para abrir el  RadioTvService.OpenRadioTv y que no lo asuma como Is IPTV
                    Model.IsCustom = false;
                    // With IsCustom cleared, the nested call takes the regular open path. It is
                    // not awaited, so the flag is set back as soon as that call returns, which can
                    // be at its first await.
                    OpenRadioTvAction();
                    Model.IsCustom = true;

                }//EDITAR
                else if (result == edit)
                {
                    // A fresh popup view model with IsNew false is created; after navigation,
                    // LoadData fills it with this channel.
                    MainViewModel.GetInstance().CustomChannelPopupViewModel =
                        new CustomChannelPopupViewModel { IsNew = false };

                    await NavigationService.Navigate(Pages.CustomChannelPage);                  

                    MainViewModel.GetInstance().CustomChannelPopupViewModel.LoadData(Model);
                }


             
            }
        }

        /// <summary>
        /// Toggles first so the UI updates at once; if DataService.UpdateFavoriteChannel returns
        /// false, the flag is toggled back.
        /// </summary>
        private void FavoriteAction()
        {
            IsFavorite = !IsFavorite;

            if (!DataService.UpdateFavoriteChannel(Model))
            {
                IsFavorite = !IsFavorite;
            }
        }

        /// <summary>
        /// Writes the field and notifies directly, skipping the IsSelected setter, so the M3U popup
        /// is not asked to update.
        /// </summary>
        public void IsSelectedItem(bool value)
        {
            isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}
