/*
 * Backs a popup for creating or editing one IPTV entry. LoadData sets IPTV to either a blank entry
 * or the given one, then copies its media type into the integer TypeMediaSelected for the picker.
 * SaveCommand checks that a name and source are present and turns the selected index back into the
 * media type. It then stores the entry on the phone, posts it to the API with the device's player
 * id, closes the popup and reloads the IPTV list page. Picture reads and writes through IPTV, so
 * IPTV must never be null; the constructor assigns one for that reason.
 */
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.Views.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class CustomIPTVPopupViewModel : BaseViewModel
    {
        #region Instancias

        private IPTV iptv;

        #endregion
       
        #region Getters y Setters
        public string Picture
        {
            get => IPTV.Picture;
            set
            {
                IPTV.Picture = value;
                OnPropertyChanged("Picture");
            }
        }
        public IPTV IPTV
        {
            get => iptv;
            set => SetValue(ref iptv, value, nameof(IPTV));
        }

        public bool IsNew { get; set; }

        int typeMediaSelected;
        public int TypeMediaSelected
        {
            get => typeMediaSelected;
            set => SetValue(ref typeMediaSelected, value, nameof(TypeMediaSelected));
        }

        /// <summary>
        /// The selected index is cast straight to TypesMedia on save, so list positions match enum
        /// values only while those values run 0, 1, 2 without gaps.
        /// </summary>
        public List<string> TypesMedia =>
                        ((TypesMedia[])Enum
                            .GetValues(typeof(TypesMedia)))
                            .Select(x => x.ToString())
                            .ToList();
        #endregion

        #region Constructores
        public CustomIPTVPopupViewModel()
        {
            IPTV = new IPTV();
        }
        #endregion

        #region Comandos

        public ICommand ClosePopupCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await NavigationService.BackPage(true);

                });
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(SaveAction);
            }
        }

        private async void SaveAction()
        {
            // A whitespace-only name or source counts as empty; nothing is stored and the popup
            // stays open.
            if (string.IsNullOrWhiteSpace(IPTV.Name) || (string.IsNullOrWhiteSpace(IPTV.Source)))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information),
                     TranslateService.Translator("Dialog_Text_Message15"));
                return;
            }
            // Example: picker index 0 becomes the TypesMedia member whose value is 0.
            IPTV.TypeMedia = (TypesMedia)TypeMediaSelected;
            // 1 Guarda la informacion en el telefono
            DataService.UpdateIPTV(IPTV);
            // 2 Guarda la informacion en la base de datos  
            var response = await ApiService.GeneralPost<Response>(iptv, "InsertIPTV", new Dictionary<string, string> {
                { "playerId", await NotificationService.GetPlayerId()}
            });
            await NavigationService.BackPage(true);
            // Runs after going back so the list page shows the saved entry.
            MainViewModel.GetInstance().IPTVPageViewModel.LoadData();
        }

        #endregion

        #region Metodos
        public void LoadData(IPTV iptv = null)
        {
            if (iptv == null)
            {
                // A blank entry starts with Id 0 and Hls as its media type.
                IPTV = new IPTV
                {
                    Id = 0,
                    TypeMedia = Models.TypesMedia.Hls
                };
            }
            else
            {
                IPTV = iptv;


            }
            TypeMediaSelected = (int)IPTV.TypeMedia;
            // Raises the notification again explicitly after the setter.
            OnPropertyChanged("TypeMediaSelected");
        }
        #endregion
    }
}
