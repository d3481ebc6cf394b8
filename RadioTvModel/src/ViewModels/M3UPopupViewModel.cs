/*
 * Loads an M3U playlist into a selectable channel list, then saves the channels the user keeps.
 * LoadData parses the playlist from a URL, or from text supplied locally or from the clipboard,
 * and wraps each entry as a ChannelItemViewModel. Select-all and per-item selection are kept in
 * step through IsSelectedAll and UpdateSelectedIPTVs. SaveAction keeps only the selected channels
 * and assigns each a media type from its source text. It then stores them and refreshes the IPTV
 * page through MainViewModel.
 */
using m3uParser;
using m3uParser.Model;
using RadioTvModel.Models;
using RadioTvModel.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RadioTvModel.ViewModels
{
    public class M3UPopupViewModel : BaseViewModel
    {
        #region Attributes
        ObservableCollection<ChannelItemViewModel> iPTVs;
        bool isSelectedAll;
        private bool isLoadingData;
        #endregion
        #region Proprerties
        public M3UPopupViewModel()
        {

            IPTVs = new ObservableCollection<ChannelItemViewModel>();
        }
        public ObservableCollection<ChannelItemViewModel> IPTVs
        {
            get { return iPTVs; }
            set { SetValue(ref iPTVs, value); }
        }
        public bool IsSelectedAll
        {
            get { return isSelectedAll; }
            set
            {
                // Pushes the new value to every item before storing it, so setting this property
                // selects or clears the whole list.
                IPTVs.ForEach(x =>
                {
                    x.IsSelectedItem(value);
                });
                SetValue(ref isSelectedAll, value);
            }
        }
        public bool IsLoadingData
        {
            get => isLoadingData;
            set => SetValue(ref isLoadingData, value);
        }
        public int IPTVsSelectedCount
        {
            // Counted again on every read; there is no cached value.
            get => IPTVs.Where(x => x.IsSelected).Count();
        }
        public ICommand ClosePopupCommand
        {
            get { return new Command(async () => await NavigationService.BackPage()); }
        }
        public ICommand SaveCommand
        {
            get { return new Command(SaveAction); }
        }
        #endregion
        #region Methods
        async void SaveAction()
        {
            try
            {
                IsLoading = true;
                await Task.Delay(1000);
                // The collection is replaced by the selected items only, so any unselected
                // channels are gone from the list after saving.
                IPTVs = new ObservableCollection<ChannelItemViewModel>(IPTVs.Where(x => x.IsSelected));
                foreach (var item in IPTVs.Select(x => x.Model))
                {
                    if (item.Source.Contains(".m3u8"))
                        item.TypeMedia = TypesMedia.Hls;
                    else if( item.Source.Contains(".mpd") 
                        || item.Source.Contains(".dash"))
                        item.TypeMedia = TypesMedia.Dash;
                    else
                        item.TypeMedia = TypesMedia.Default;

                    DataService.UpdateChannel(item);
                }
                await NavigationService.BackPage(false);
                // The IPTV page reloads only after this popup has been closed.
                MainViewModel.GetInstance().IPTVPageViewModel.LoadData();
                IsLoading = false;
            }
            catch (Exception)
            {
                IsLoading = false;
               await DialogService.ShowMessage(TranslateService.Translator(Translate.Error),
                    TranslateService.Translator("Dialog_Text_Message127"));
            }
        }
        public void UpdateSelectedIPTVs()
        {
            OnPropertyChanged(nameof(IPTVsSelectedCount));
            // Writes the backing field directly so the IsSelectedAll setter does not push a value
            // back onto every item. With 3 items and 3 selected this gives true, and with 2
            // selected it gives false. An empty list gives true, since 0 equals 0.
            if (IPTVs.Count == IPTVsSelectedCount) isSelectedAll = true;
            else isSelectedAll = false;
            OnPropertyChanged(nameof(IsSelectedAll));
        }
        public async Task LoadData(string source,TypeM3U type)
        {
            try
            {
                IsLoadingData = true;
                Extm3u m3U = null;
                await Task.Delay(1000);
                // For Remote the source is a URL; for Local and Clipboard it is the playlist text
                // itself, encoded as UTF-8.
                if (type == TypeM3U.Remote)
                    m3U = await M3U.ParseFromUrlAsync(source);
                else if (type == TypeM3U.Local
                    || type == TypeM3U.Clipboard)
                    m3U = M3U.ParseBytes(System.Text.Encoding.UTF8.GetBytes(source));
                // Any other type leaves m3U null, so the popup closes and the thrown message is
                // shown by the catch below.
                if(m3U==null)
                {
                    await NavigationService.BackPage();
                    throw new Exception(TranslateService.Translator("Dialog_Text_Message128"));
                }
                // Entries are appended to the existing list without clearing it. The source falls
                // back to the tvg url when the media file is blank, and the name falls back to the
                // raw title.
                m3U.Medias.ForEach(x =>
                {
                    IPTVs.Add(new ChannelItemViewModel(new Channel()
                    {
                        Source = !string.IsNullOrWhiteSpace(x.MediaFile) ? x.MediaFile : x.Attributes.UrlTvg,
                        Name = !string.IsNullOrWhiteSpace(x.Title.InnerTitle) ? x.Title.InnerTitle : x.Title.RawTitle,
                        Picture = x.Attributes.TvgLogo,
                        TvId = "Stream"
                    }));
                });
                OnPropertyChanged(nameof(IPTVs));
                IsLoadingData = false;
            }
            catch (Exception ex)
            {
                IsLoadingData= false;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Error), ex.Message);

            }


        }
        #endregion
    }
}
