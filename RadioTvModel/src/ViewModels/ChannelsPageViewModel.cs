/*
 * Lists the channels of one IPTV group with a text filter. LoadData wraps the group's channels
 * into AllChannels. Each search replaces Channels with a new collection built from that master
 * list, so filtering never drops items for good. The search command flips search mode, whose
 * setter swaps the icon, then clears the text and sends a "FocusSearch" message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace RadioTvModel.ViewModels
{
    public class ChannelsPageViewModel : BaseViewModel
    {

        #region Campos

        private ObservableCollection<ChannelItemViewModel> channels;
        /// <summary>
        /// Master list of item instances; Channels always holds these same instances, either all of
        /// them or a filtered subset.
        /// </summary>
        private List<ChannelItemViewModel> AllChannels;
        private string textSearch = string.Empty;
        private bool isSearch;
        private FontImageSource iconSearch;

        #endregion

        #region Constructores


        public ChannelsPageViewModel(GroupIPTVItemViewModel group)
        {

            Channels = new ObservableCollection<ChannelItemViewModel>();
            AllChannels = new List<ChannelItemViewModel>();
            Group = group;
            // Starts with the glyph used while search is closed; the IsSearch setter swaps it.
            IconSearch = new FontImageSource
            {
                Glyph = "\uDB80\uDF49",

                FontFamily = "Icons",
                Color = (Color)App.Current.Resources["TextColor2"]
            };
        }

        #endregion


        #region Propiedades

        public ObservableCollection<ChannelItemViewModel> Channels
        {
            get => channels;
            set => SetValue(ref channels, value);
        }


        public GroupIPTVItemViewModel Group { get; set; }

        /// <summary>
        /// Every assignment replaces IconSearch: one glyph while search is open, another when
        /// closed, both colored from the TextColor2 resource.
        /// </summary>
        public bool IsSearch
        {
            get => isSearch;
            set
            {
                SetValue(ref isSearch, value);

                if (value)
                {

                    IconSearch = new FontImageSource
                    {
                        Glyph = "\uDB80\uDD56",

                        FontFamily = "Icons",
                        Color = (Color)App.Current.Resources["TextColor2"]
                    };

                }
                else
                {
                    IconSearch = new FontImageSource
                    {
                        Glyph = "\uDB80\uDF49",

                        FontFamily = "Icons",
                        Color = (Color)App.Current.Resources["TextColor2"]
                    };


                }

            }

        }

        public FontImageSource IconSearch
        {
            get => iconSearch;
            set => SetValue(ref iconSearch, value);
        }

        /// <summary>
        /// The explicit comparison keeps Search from running when the text is unchanged, because
        /// the result of SetValue is not checked.
        /// </summary>
        public string TextSearch
        {
            get => textSearch;
            set
            {
                if (textSearch != value)
                {
                    SetValue(ref textSearch, value);
                    Search(value);
                }

            }
        }

        public Command OpenSearchCommand { get { return new Command(OpenSearchAction); } }


        #endregion

        #region Metodos
        /// <summary>
        /// Matching is a lowercase substring test on the channel name; "news" matches "Evening News
        /// HD". Blank or whitespace text restores every channel.
        /// </summary>
        private void Search(string text)
        {


            Channels.Clear();

            if (string.IsNullOrWhiteSpace(text))
            {
                Channels = new ObservableCollection<ChannelItemViewModel>(AllChannels);
                return;
            }

            var items = AllChannels.Where(x => x.Model.Name.ToLower().Contains(text.ToLower()));
            Channels = new ObservableCollection<ChannelItemViewModel>(items ?? new List<ChannelItemViewModel>());
        }

        #endregion


        #region Pulsaciones

        /// <summary>
        /// Clearing TextSearch after the toggle runs Search whenever text was present, which
        /// restores the full list.
        /// </summary>
        private void OpenSearchAction()
        {
            IsSearch = !IsSearch;
            TextSearch = string.Empty;


            // Sent with this view model as sender under the "FocusSearch" key on every toggle.
            MessagingCenter.Send(this, "FocusSearch");

        }

        #endregion


        /// <summary>
        /// Called after navigating to the page. It wraps every channel of Group and adds it to
        /// AllChannels, then shows all of them.
        /// </summary>
        public void LoadData()
        {


            Channels.Clear();

            Group.Channels.ForEach(x => AllChannels.Add(new ChannelItemViewModel(x)));

            Channels = new ObservableCollection<ChannelItemViewModel>(AllChannels);

            // Raised in addition to the notification from the Channels setter.
            OnPropertyChanged(nameof(Channels));


        }
    }
}
