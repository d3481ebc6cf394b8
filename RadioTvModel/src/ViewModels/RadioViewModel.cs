/*
 * Radio player view model that adds a recording flag to the shared player state. Its private
 * handlers take recorder status, volume and mute changes, and player status, and copy them onto
 * bindable properties that are set through SetValue.
 */
using RadioTvModel.Interfaces;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// Player view model for radio that also exposes recording state.
    /// </summary>
    public class RadioViewModel : PlayerViewModel
    {
        private bool _isRecording;        

        public RadioViewModel(RadioTvItemViewModel radioTv) : base(radioTv) {}

        #region Properties
        public bool IsRecording
        {
            get => this._isRecording;
            set => SetValue(ref this._isRecording, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the recorder's status straight into IsRecording, so the bound UI follows whatever
        /// the recorder reports.
        /// </summary>
        private void Recorder_StatusChanged(bool isRecording)
        {
            IsRecording = isRecording;
        }

        /// <summary>
        /// Only the mute flag is kept in MutedIcon; the new volume level is ignored here.
        /// </summary>
        private void PlayerService_VolumenChanged(int newVolumen, bool isMute)
        {
            MutedIcon = isMute;
        }

        /// <summary>
        /// Maps player status to the IsPlaying and IsLoading flags. Loading is the only status that
        /// shows the spinner.
        /// </summary>
        private void PlayerService_StatusChanged(Status status)
        {
            switch (status)
            {
                case Status.Playing:
                    IsPlaying = true;
                    IsLoading = false;
                    break;
                case Status.Paused:
                    IsPlaying = false;
                    IsLoading = false;
                    break;
                case Status.Stopped:
                    IsPlaying = false;
                    IsLoading = false;
                    break;
                case Status.Loading:
                    IsPlaying = false;
                    IsLoading = true;
                    break;
                // Error clears both flags just as Stopped does, so this view model shows no
                // separate error state.
                case Status.Error:
                    IsPlaying = false;
                    IsLoading = false;
                    break;
                // Any other status leaves IsPlaying and IsLoading as they were.
                default:
                    break;
            }
        }        
        #endregion
    }
}
