/*
 * Adapts the shared cross-platform MediaManager player to IPlayerService. The constructor
 * configures the player and subscribes to its state and volume events, which are re-raised as the
 * app's Status and volume events. The properties read and write CrossMediaManager.Current
 * directly, so every instance works on the same player and adds its own handlers to it. Play stops
 * a running stream, starts the new item with its metadata, and then hides the notification
 * navigation controls.
 */
using MediaManager;
using MediaManager.Library;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Volume;
using RadioTvModel.Interfaces;
using System.Threading.Tasks;

namespace RadioTvModel.Services
{
    public class MediaManagerService : IPlayerService
    {
        public MediaManagerService()
        {
            // The screen stays on during playback, and video output attaches to a view without a
            // manual call.
            CrossMediaManager.Current.KeepScreenOn = true;
            CrossMediaManager.Current.MediaPlayer.AutoAttachVideoView = true;
            CrossMediaManager.Current.StateChanged += this.MediaManager_StatusChanged;
            CrossMediaManager.Current.Volume.VolumeChanged += this.VolumeManager_VolumeChanged;
        }

        /// <summary>
        /// Forwards the new volume and the mute flag together in one event.
        /// </summary>
        private void VolumeManager_VolumeChanged(object sender, VolumeChangedEventArgs e) =>
            this.VolumenChanged?.Invoke(e.NewVolume, e.Muted);

        /// <summary>
        /// Buffering is reported as Loading, like Loading itself. States not listed here raise no
        /// event.
        /// </summary>
        private void MediaManager_StatusChanged(object sender, StateChangedEventArgs e)
        {
            switch (e.State)
            {
                case MediaPlayerState.Stopped:
                    {
                        this.StatusChanged?.Invoke(Status.Stopped);
                        break;
                    }
                case MediaPlayerState.Loading:
                    {
                        this.StatusChanged?.Invoke(Status.Loading);
                        break;
                    }
                case MediaPlayerState.Buffering:
                    {
                        this.StatusChanged?.Invoke(Status.Loading);
                        break;
                    }
                case MediaPlayerState.Playing:
                    {
                        this.StatusChanged?.Invoke(Status.Playing);
                        break;
                    }
                case MediaPlayerState.Paused:
                    {
                        this.StatusChanged?.Invoke(Status.Paused);
                        break;
                    }
                case MediaPlayerState.Failed:
                    {
                        this.StatusChanged?.Invoke(Status.Error);
                        break;
                    }
            }
        }

        /// <summary>
        /// Read on every access instead of being cached, so it always uses the current shared
        /// instance.
        /// </summary>
        private IMediaManager MediaManager => CrossMediaManager.Current;

        public int Volume
        {
            get => this.MediaManager.Volume.CurrentVolume;
            set => this.MediaManager.Volume.CurrentVolume = value;
        }

        public bool Muted
        {
            get => this.MediaManager.Volume.Muted;
            set => this.MediaManager.Volume.Muted = value;
        }

        /// <summary>
        /// Computed on each read from the player's live state; it is not a stored value.
        /// </summary>
        public Status Status => this.GetStatusMediaManager();

        public int MaxVolume => this.MediaManager.Volume.MaxVolume;

        public event StatusChangedEventDelegate StatusChanged;
        public event VolumenChangedEventDelegate VolumenChanged;


        /// <summary>
        /// Maps the current state when polled, as the event mapping above does; unknown values map
        /// to Stopped.
        /// </summary>
        private Status GetStatusMediaManager()
        {
            switch (this.MediaManager.State)
            {
                case MediaPlayerState.Stopped:
                    {
                        return Status.Stopped;
                    }
                case MediaPlayerState.Loading:
                    {
                        return Status.Loading;
                    }
                case MediaPlayerState.Buffering:
                    {
                        return Status.Loading;
                    }
                case MediaPlayerState.Playing:
                    {
                        return Status.Playing;
                    }
                case MediaPlayerState.Paused:
                    {
                        return Status.Paused;
                    }
                case MediaPlayerState.Failed:
                    {
                        return Status.Error;
                    }
                default: return Status.Stopped;
            }
        }

        /// <summary>
        /// Este método llama a la reproducción del MediaManager
        /// </summary>
        public async Task Play(MediaFile mediaFile)
        {
            // A stream still playing is stopped before the new one starts.
            if (this.Status == Status.Playing)
            {
                await this.Stop();
            }

            // The file's Title goes to the item's DisplaySubtitle and its Subtitle to the item's
            // Title. Any source containing ".m3u", such as "live.m3u8", is played as HLS; all
            // others use the default type.
            await this.MediaManager.Play(new MediaItem(mediaFile.Source)
            {
                DisplaySubtitle = mediaFile.Title,
                Title = mediaFile.Subtitle,
                IsMetadataExtracted = true,
                MediaLocation = MediaLocation.Remote,
                ImageUri = mediaFile.Icon,
                AlbumImageUri = mediaFile.Icon,
                MediaType = mediaFile.Source.Contains(".m3u") ? MediaType.Hls : MediaType.Default
            });

            // This is set after playback starts, so the notification that playback shows has no
            // navigation buttons.
            CrossMediaManager.Current.Notification.ShowNavigationControls = false;
        }

        public async Task Stop() => await this.MediaManager.Stop();
    }
}
