/*
 * Loads the M3U playlist of one IPTV source and turns it into channel groups for display. The
 * source is fetched from a URL when it is remote and read from a file otherwise. Each usable media
 * entry becomes a Channel, and the channels are grouped by group title into the Groups collection,
 * with a leading "All" entry that holds every channel. LoadData is the entry point and rebuilds
 * everything on each call. On any failure it shows the error message and navigates back. Selecting
 * a group runs that group's open command.
 */
namespace RadioTvModel.ViewModels
{
    using RadioTvModel.Models;
    using RadioTvModel.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class GroupsPageViewModel : BaseViewModel
    {
        #region Attributes
        private ObservableCollection<GroupIPTVItemViewModel> groups;
        /// <summary>
        /// Flat list of every channel parsed in the last load; the "All" group is built from this
        /// list.
        /// </summary>
        private List<Channel> Channels;
        private GroupIPTVItemViewModel selectedGroup;
        #endregion

        #region Properties

        public ObservableCollection<GroupIPTVItemViewModel> Groups
        {
            get => this.groups;
            set => this.SetValue(ref this.groups, value);
        }

        public GroupIPTVItemViewModel SelectedGroup
        {
            get => this.selectedGroup;
            set
            {
                _ = this.SetValue(ref this.selectedGroup, value);
                // Choosing a group opens it right away; a null selection (cleared) runs nothing
                // because of the null-conditional call.
                value?.OpenGroupCommand.Execute(null);
            }
        }

        public IPTV IPTV { get; set; }

        #region Commands
        public ICommand RefreshDataCommand => new Command(this.LoadData);
        public ICommand OpenSearchCommand => new Command(this.OpenSearchAction);
        #endregion
        #endregion

        #region Constructors

        public GroupsPageViewModel(IPTV _iptv)
        {
            this.Groups = new ObservableCollection<GroupIPTVItemViewModel>();
            this.Channels = new List<Channel>();
            this.IPTV = _iptv;
        }
        #endregion

        #region Methods
        private async void OpenSearchAction()
        {
            // After a load, the first group is the "All" entry inserted at index 0, so search
            // starts from the full channel list.
            Groups.FirstOrDefault().OpenGroupCommand.Execute(null);

            MainViewModel.GetInstance().ChannelsPageViewModel.OpenSearchCommand.Execute(null);
        }

        public async void LoadData()
        {
            try
            {
                // Both collections are cleared first so a refresh rebuilds them instead of
                // appending duplicates.
                this.Channels.Clear();
                this.Groups.Clear();

                await Task.Delay(1000);

                // Only TypeIPTV.Remote takes the async URL parser; any other type is treated as a
                // local file path.
                var m3UFile = IPTV.Type == TypeIPTV.Remote ? await m3uParser.M3U.ParseFromUrlAsync(IPTV.Source) : m3uParser.M3U.ParseFromFile(IPTV.Source);
                // A null parse result is turned into a translated exception, which the catch below
                // shows before navigating back.
                if (m3UFile == null)
                {
                    throw new Exception(Services.TranslateService.Translator("Dialog_Text_Message128"));
                }

                foreach (m3uParser.Media media in m3UFile.Medias)
                {
                    // MediaFile is preferred and UrlTvg is the fallback; entries with neither are
                    // skipped and never become channels.
                    var source = string.IsNullOrWhiteSpace(media.MediaFile) ? media.Attributes.UrlTvg : media.MediaFile;
                    if (!string.IsNullOrWhiteSpace(source))
                    {
                        // Name falls back from InnerTitle to RawTitle, and an empty group title
                        // falls back to a translated label, so all ungrouped channels share one
                        // group.
                        Channel channel = new()
                        {
                            IPTVId = IPTV.Id,
                            Location = "Stream",
                            TvId = media.Attributes.TvgId,
                            Picture = media.Attributes.TvgLogo,
                            Source = source,
                            Name = string.IsNullOrWhiteSpace(media.Title.InnerTitle) ? media.Title.RawTitle : media.Title.InnerTitle,
                            TypeMedia = RadioTvService.GetTypeMediaUrl(source),
                            GroupName = string.IsNullOrWhiteSpace(media.Attributes.GroupTitle) ? Services.TranslateService.Translator("Page_Title_More") : media.Attributes.GroupTitle,
                        };
                        // The favourite flag is looked up per channel against stored favourites.
                        channel.IsFavorite = DataService.CheckFavoriteChannel(channel);
                        this.Channels.Add(channel);
                    }
                }

                // GroupBy keeps the order in which group names first appear. For example, channels
                // in groups A, B, A give A with count 2, then B with count 1.
                this.Channels.GroupBy(x => x.GroupName).ToList().ForEach(x => this.Groups.Add(new()
                {
                    Name = x.Key,
                    Count = x.Count(),
                    Channels = x.ToList()
                }));

                // The "All" entry goes in front of the named groups, and its count equals the
                // total number of channels.
                this.Groups.Insert(0, new()
                {
                    Name = Services.TranslateService.Translator("Page_Text_All"),
                    Count = this.Channels.Count,
                    Channels = this.Channels
                });

                this.OnPropertyChanged(nameof(this.Groups));
            }
            catch (Exception ex)
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), ex.Message);
                await NavigationService.BackPage(false);
            }
            // Runs after both success and failure. IPTVItemViewModel sets IsLoading to true after
            // navigating here, and this line clears it.
            this.IsLoading = false;
        }
        #endregion
    }
}
