/*
 * Edits one IPTV playlist source, either an existing entry or a new blank one. The user picks
 * Local or Remote, AddSourceAction fills Source from a file picker or the clipboard and accepts
 * only .m3u paths, and SaveAction stores the entry through DataService and reloads the IPTV list
 * on the main view model.
 */
namespace RadioTvModel.ViewModels
{
    using Models;
    using Services;
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class SourceIPTVPageViewModel : BaseViewModel
    {
        #region Constructor
        public SourceIPTVPageViewModel(IPTV _iptv)
        {
            this.IPTV = _iptv;
            this.IsNew = false;
        }

        public SourceIPTVPageViewModel()
        {
            this.IPTV = new IPTV();
            this.IsNew = true;
        }
        #endregion

        #region Properties
        public IPTV IPTV { get; set; }        
        private bool IsNew { get; set; }
        public string[] Types
        {
            get 
            {
                return new string[] { TranslateService.Translator("Dialog_Text_Local"), TranslateService.Translator("Dialog_Text_Remote") };
            }
        }
        /// <summary>
        /// Exposes the enum as an int so a picker index can bind to it; the order of Types must
        /// follow TypeIPTV's numeric values.
        /// </summary>
        public int Type 
        {
            get => (int)IPTV.Type;
            set
            {
                IPTV.Type = (TypeIPTV)value;
                OnPropertyChanged(nameof(Type));
            } 
        }
        public string Source
        {
            get => IPTV.Source;
            set
            {
                IPTV.Source = value;
                OnPropertyChanged(nameof(Source));
            }
        }
        #endregion

        #region Commands
        public ICommand SaveCommand => new Command(SaveAction);
        public ICommand AddSourceCommand => new Command(AddSourceAction);
        #endregion                

        #region Methods
        private async void AddSourceAction()
        {
            if (IPTV.Type == TypeIPTV.Local)
            {
                // Without storage permission, or when the picker is cancelled, Source stays as it
                // was.
                if (!await RadioTvService.CheckPermissionStorage())
                {
                    return;
                }

                var result = await FilePicker.PickAsync();
                if (result == null)
                {
                    return;
                }                
                Source = result.FullPath;
            }
            else
            {
                // Any other type takes whatever text is on the clipboard.
                Source = await Clipboard.GetTextAsync();
            }

            // The check ignores case: "list.M3U" passes, while "list.m3u8" and null are rejected
            // and Source is cleared.
            if (Source == null || !Source.EndsWith(".m3u", StringComparison.OrdinalIgnoreCase))
            {
                Source = String.Empty;
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message121"));
                return;
            }            
        }
        public async void SaveAction()
        {
            // Both Name and Source must hold non-blank text before anything is stored.
            if (string.IsNullOrWhiteSpace(IPTV.Name) || string.IsNullOrWhiteSpace(IPTV.Source))
            {
                await DialogService.ShowMessage(TranslateService.Translator(Translate.Information), TranslateService.Translator("Dialog_Text_Message15"));
                return;
            }
                       
            IsLoading = true;
            await Task.Delay(500);
            // Saved before navigating back, so the reloaded list on the previous page includes
            // this entry.
            DataService.UpdateIPTV(IPTV);
            await NavigationService.BackPage(false, true);
            MainViewModel.GetInstance().IPTVPageViewModel.LoadData();
        }
        #endregion
    }
}
