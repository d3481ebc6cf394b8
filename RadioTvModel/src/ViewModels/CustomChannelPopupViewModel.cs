/*
 * Backs the add/edit popup for a custom channel. LoadData has to run first: it sets Channel to a
 * new Hls channel with Id 0 or to an existing one. The Picture and Source wrappers then write
 * straight into that Channel, and editing Source re-detects the media type. Saving checks name and
 * source, marks the channel custom and favorite, stores it, closes the popup and reloads the IPTV
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class CustomChannelPopupViewModel : BaseViewModel
    {
        private Channel channel;
        private int typeMediaSelected;

        public CustomChannelPopupViewModel()
        {
        }

        /// <summary>
        /// Se el utiliza para acceder a la propiedad Picture de channel
        /// </summary>
        public string Picture
        {
            get => Channel?.Picture;
            // The setter reads Channel without a null check, so it depends on LoadData having set
            // Channel.
            set
            {
                Channel.Picture = value;
                OnPropertyChanged();
            }
        }

        public Channel Channel
        {
            get => channel;

            set => SetValue(ref channel, value);
        }

        /// <summary>
        /// Se el utiliza para acceder a la propiedad Source de channel
        /// </summary>
        public string Source
        {
            get => Channel?.Source;
            set
            {
                Channel.Source = value;

                OnPropertyChanged();

                // After each Source edit, the media type is recomputed with
                // RadioTvService.GetTypeMediaUrl, so the picker follows the URL. TypeMediaSelected
                // holds the int value of TypesMedia.
                TypeMediaSelected = (int)RadioTvService.GetTypeMediaUrl(Source);
            }
        }

        public bool IsNew { get; set; }

        public int TypeMediaSelected
        {
            get => typeMediaSelected;

            set => SetValue(ref typeMediaSelected, value);
        }

        public List<string> TypesMedia
        {
            get
            {
                // Enum.GetValues returns values sorted by number, so a position in this list
                // matches TypeMediaSelected when the enum values run consecutively from 0.
                return Enum.GetValues(typeof(TypesMedia))
                    .Cast<RadioTvModel.Models.TypesMedia>()
                    .Select(x => x.ToString())
                    .ToList();
            }
        }


        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async () =>
                {
                   
                    await NavigationService.BackPage(false,true);
                });
            }
        }
        public ICommand SaveCommand { get { return new Command(SaveAction); } }

        private async void SaveAction()
        {

            // Name and source are both required; if either is blank an information dialog is shown
            // and nothing is stored.
            if (string.IsNullOrWhiteSpace(Channel.Name) ||
                string.IsNullOrWhiteSpace(Channel.Source))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information),
                    TranslateService.Translator("Dialog_Text_Message15"));
                return;
            }


            // Turns the picker's int back into the enum before storing.
            Channel.TypeMedia = (TypesMedia)TypeMediaSelected;

            // Every channel saved here is marked custom and favorite.
            channel.IsCustom = true;
            channel.IsFavorite = true;
            DataService.UpdateChannel(Channel);

            await NavigationService.BackPage(false,true);

            // Runs after the popup closes, so the IPTV page reloads with the new or edited
            // channel.
            MainViewModel.GetInstance().IPTVPageViewModel.LoadData();

        }

        /// <summary>
        /// Metodo que se utiliza para colocar los respectivos datos en los campos del popup
        /// </summary>
        /// <param name="channel"></param>
        public void LoadData(Channel channel = null)
        {

            // With no argument a blank channel is made, with Id 0 and Hls as the media type.
            if (channel == null)
            {
                Channel = new Channel { Id = 0, TypeMedia = Models.TypesMedia.Hls };
            }
            else
            {
                Channel = channel;

                Picture = channel.Picture;
            }

            TypeMediaSelected = ((int)Channel.TypeMedia);

            // SetValue skips the notification when the index did not change, so these explicit
            // calls refresh every bound field for the channel just loaded.
            OnPropertyChanged(nameof(TypeMediaSelected));
      
            OnPropertyChanged(nameof(Source));

            OnPropertyChanged(nameof(Picture));

            OnPropertyChanged(nameof(Channel));
        }

    }
}
