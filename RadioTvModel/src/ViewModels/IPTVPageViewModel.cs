/*
 * Backs a page that shows either the saved IPTV lists or the favourite channels, depending on
 * SelectedPage, and lets the user filter the lists by name. LoadData reads from DataService each
 * time, rebuilding the full list in IPTVsData and publishing the filtered or full result through
 * IPTVs. The new-list command asks whether to add one channel or import an M3U playlist. Each
 * choice sets up a view model on MainViewModel and then navigates to the matching page.
 */
using MediaManager.Library;
using Newtonsoft.Json;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace RadioTvModel.ViewModels
{
    public class IPTVPageViewModel : BaseViewModel
    {
        #region Attributes
        /// <summary>
        /// Filtered list the page binds to; it is replaced rather than edited, so the setter raises
        /// the change.
        /// </summary>
        private ObservableCollection<IPTVItemViewModel> iPTVs;
        /// <summary>
        /// Every IPTV item from the last LoadData call, unfiltered; the source for each search.
        /// </summary>
        private List<IPTVItemViewModel> IPTVsData;
        private ObservableCollection<ChannelItemViewModel> channelFavorites;
        private IPTVItemViewModel iPTVSelected;
        private ChannelItemViewModel channelSelected;
        private int selectedPage;
        private string textSearch;
        #endregion

        #region Propertes
        public IPTVPageViewModel()
        {
            IPTVs = new ObservableCollection<IPTVItemViewModel>();
            ChannelFavorites = new ObservableCollection<ChannelItemViewModel>();
            IPTVsData = new List<IPTVItemViewModel>();
        }
        public ObservableCollection<IPTVItemViewModel> IPTVs
        {
            get { return iPTVs; }
            set { SetValue(ref iPTVs, value); }
        }
        public ObservableCollection<ChannelItemViewModel> ChannelFavorites
        {
            get { return channelFavorites; }
            set { SetValue(ref channelFavorites, value); }
        }

        public IPTVItemViewModel IPTVSelected
        {
            get { return iPTVSelected; }
            set 
            {
                // Setting the same item again returns early, so its open command does not run
                // twice; setting null clears the selection and runs no command.
                if (iPTVSelected == value) return;
                SetValue(ref iPTVSelected, value);
                value?.OpenIPTVCommand.Execute(null);
            }
        }
        public string TextSearch
        {
            get
            {
                return textSearch;
            }
            set 
            { 
                SetValue(ref textSearch, value);
                // Each change of the search text reloads from DataService and refilters, rather
                // than filtering the current IPTVs.
                LoadData();
            }
        }

        public ChannelItemViewModel ChannelSelected
        {
            get { return channelSelected; }
            set 
            {
                SetValue(ref channelSelected, value);
            }
        }

        public int SelectedPage
        {
            get { return selectedPage; }
            set { SetValue(ref selectedPage, value); }
        }
        public ICommand NewIPTVCommand
        {
            // A new Command is built on every read of the property.
            get { return new Command(NewIPTVAction); }
        }
        #endregion

        #region Methods
        async void NewIPTVAction()
        {
            string textIndividual = TranslateService.Translator("Dialog_Text_Individual");
            string textM3U = "M3U";
            string action = 
                await DialogService.SelectActionMessage(null,
                    textIndividual, textM3U);
            if (string.IsNullOrWhiteSpace(action)) return;
            // The chosen text is matched against the same translated label shown in the dialog, so
            // both must come from the same Translator call.
            if (action == textIndividual) NewIPTVIndividual();
            else if(action == textM3U) NewIPTVM3U();
        }
        async void NewIPTVIndividual()
        {
            MessagingCenter.Send(this, "IPTVPageChange", 1);
            // The popup view model is placed on MainViewModel before navigating, and its
            // LoadData(null) runs only after Navigate has completed.
            MainViewModel.GetInstance().CustomChannelPopupViewModel = new CustomChannelPopupViewModel()
            {
                IsNew = true
            };
            await NavigationService.Navigate(Pages.CustomChannelPage);
            MainViewModel.GetInstance().CustomChannelPopupViewModel.LoadData(null);
        }
        async void NewIPTVM3U()
        {
            MessagingCenter.Send(this, "IPTVPageChange", 0);
            MainViewModel.GetInstance().SourceIPTVPageViewModel = new SourceIPTVPageViewModel();
            await NavigationService.Navigate(Pages.SourceIPTVPage);
        }
        public void LoadData()
        {
            try
            {
                // Page 0 shows the IPTV lists; any other value shows channel favourites.
                if(SelectedPage == 0)
                {
                    IPTVs.Clear();
                    IPTVsData.Clear();
                    var iptvs = DataService.GetIPTVs();
                    if (iptvs != null)
                    {
                        iptvs.ForEach(x =>
                        {
                            IPTVsData.Add(new IPTVItemViewModel(x));
                        });
                        // Matching is case-insensitive and partial: a search for "news" matches a
                        // list named "World NEWS".
                        if (!string.IsNullOrWhiteSpace(TextSearch))
                        {
                            IPTVs = new ObservableCollection<IPTVItemViewModel>(IPTVsData.Where(x =>
                            x.Model.Name.ToLower().Contains(TextSearch.ToLower())));
                        }
                        else
                        {
                            IPTVs = new ObservableCollection<IPTVItemViewModel>(IPTVsData);
                        }
                    }              
                }
                else
                {
                    // Favourites are edited in place, so a change notification is raised by hand
                    // once all items are added.
                    ChannelFavorites.Clear();
                    DataService.GetChannelFavorites()
                        .ForEach(x =>
                        {
                            ChannelFavorites.Add(new ChannelItemViewModel(x));
                        });
                    OnPropertyChanged(nameof(ChannelFavorites));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies the stream from its current position to its end into a new array; an empty stream
        /// gives an empty array, and the input stream is left open.
        /// </summary>
        public byte[] ConvertStreamToBytes(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
        #endregion
    }
}
