/*
 * Shows the favorite stations for one type. The constructor takes the starting type from the app
 * setting; in Types, TV is index 0 and Radio index 1. LoadData reads the favorites from
 * DataService and filters them by type. For TV it keeps only ids still present in
 * RadioTvService.RadioTvs. It passes the list through GetRadioTvsAds and wraps each entry with
 * CheckRadioTv. A null from the filter step, produced by any exception, shows an error dialog
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class FavoritePageViewModel : BaseViewModel
    {
        private ObservableCollection<RadioTvItemViewModel> _favoriteRadioTvs;
        private string _type;
        private int selectedType;
        public FavoritePageViewModel()
        {
            FavoriteRadioTvs = new ObservableCollection<RadioTvItemViewModel>();
            // Order matters: index 0 is TV and index 1 is Radio, matching the values of
            // SelectedType.
            Types = new List<string> { TranslateService.Translator(Translate.TV), TranslateService.Translator(Translate.Radio) };

            // Types.RadioTV, like any value other than Radio, starts on TV.
            if (SettingService.TypeApp == Models.Types.Radio)
            {
                SelectedType = 1;
            }
            else if (SettingService.TypeApp == Models.Types.TV)
            {
                SelectedType = 0;
            }
            else
            {
                SelectedType = 0;
            }
        }



        public ObservableCollection<RadioTvItemViewModel> FavoriteRadioTvs
        {
            get => _favoriteRadioTvs;
            set => SetValue(ref _favoriteRadioTvs, value);
        }

        public string Type
        {
            get => _type;
            set => SetValue(ref _type, value);
        }

        public List<string> Types { get; set; }

        public int SelectedType
        {
            get => selectedType;
            set => SetValue(ref selectedType, value);
        }

        /// <summary>
        /// Choosing a type in the selector runs LoadData again; a new Command is built on every
        /// read.
        /// </summary>
        public ICommand SelectTypeCommand { get { return new Command(LoadData); } }

        public async void LoadData()
        {

            FavoriteRadioTvs.Clear();

            var favorites = GetRadioTvFavorites();

            if (favorites == null)
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), TranslateService.Translator("Dialog_Text_Message1"));
                return;
            }


            // The filtered list goes through RadioTvService.GetRadioTvsAds before the items are
            // wrapped.
            favorites = RadioTvService.GetRadioTvsAds(favorites, 6).ToList();


            FavoriteRadioTvs.Clear();

            // After clearing, a new collection is assigned, and the OnPropertyChanged call below
            // notifies once more.
            FavoriteRadioTvs = new ObservableCollection<RadioTvItemViewModel>();


            foreach (var radioTv in favorites)
            {
                FavoriteRadioTvs.Add(RadioTvService.CheckRadioTv(radioTv));
            }

            OnPropertyChanged(nameof(FavoriteRadioTvs));

           
        }

        private List<RadioTv> GetRadioTvFavorites()
        {
            try
            {
                // .Result blocks until the favorites are loaded. The as cast gives null for
                // anything other than a List<RadioTv>, which makes the filters throw, so the
                // method returns null.
                var favoriteRadiosTvs = DataService.GetFavoriteRadioTvs().Result as List<RadioTv>;

                //se filtra la lista por TV o Radio teniendo en cuenta la configuracion
                List<RadioTv> items = new List<RadioTv>();


                // A fixed Radio or TV app type wins over SelectedType; only the combined RadioTV
                // app uses the selector.
                if (SettingService.TypeApp == Models.Types.Radio)
                {
                    favoriteRadiosTvs = favoriteRadiosTvs.Where(x => x.Type == "radio").ToList();
                }
                else if (SettingService.TypeApp == Models.Types.TV)
                {
                    favoriteRadiosTvs = favoriteRadiosTvs.Where(x => x.Type == "tv").ToList();
                }
                else if (SelectedType == 1)
                {
                    favoriteRadiosTvs = favoriteRadiosTvs.Where(x => x.Type == "radio").ToList();
                }
                else
                {
                    favoriteRadiosTvs = favoriteRadiosTvs.Where(x => x.Type == "tv").ToList();
                }

                //aqui se fltra la lista de favoritos que coincida con la configuracion
                var key = SettingService.TypeApp == Models.Types.RadioTV ? (SelectedType == 1 ? Models.Types.Radio : Models.Types.TV) : SettingService.TypeApp;


                // The key is the selector's choice for a RadioTV app (SelectedType 1 gives Radio,
                // 0 gives TV) and the app type otherwise. TV favorites are kept only when
                // RadioTvService.RadioTvs[TV] has a station with the same Id; radio favorites are
                // returned without that check.
                if (key == Models.Types.TV)
                {

                    foreach (var radiotv in favoriteRadiosTvs)
                    {
                        if (RadioTvService.RadioTvs[key].FirstOrDefault(x => x.Id == radiotv.Id) != null)
                            items.Add(radiotv);
                    }

                    return items;
                }

                return favoriteRadiosTvs;

            }
            catch (Exception)
            {

                // Any exception, including a failed dictionary lookup, becomes null, which
                // LoadData reports with the error dialog.
                return null;
            }


        }

    }
}
