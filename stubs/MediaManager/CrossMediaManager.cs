// Stands in for Plugin.MediaManager's player: one shared player that opens the stream over HTTP and reports states, no sound.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Notifications;
using MediaManager.Playback;
using MediaManager.Player;
using MediaManager.Video;
using MediaManager.Volume;

namespace MediaManager
{
    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new SharedPlayer();
    }

    sealed class SharedPlayer : IMediaManager, IMediaPlayer, IVolumeManager, INotificationManager
    {
        static readonly HttpClient http = new HttpClient();
        int attempt;
        int volume = 10;
        bool muted;

        public bool KeepScreenOn { get; set; }
        public bool AutoAttachVideoView { get; set; }
        public VideoAspectMode VideoAspect { get; set; }
        public bool ShowNavigationControls { get; set; }
        public IMediaPlayer MediaPlayer => this;
        public IVolumeManager Volume => this;
        public INotificationManager Notification => this;
        public MediaPlayerState State { get; private set; }
        /// <summary>
        /// MaxVolume is fixed at 15 and CurrentVolume starts at 10, while Plugin.MediaManager takes
        /// both from the device's audio stream.
        /// </summary>
        public int MaxVolume => 15;

        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<VolumeChangedEventArgs> VolumeChanged;

        public int CurrentVolume
        {
            get => volume;
            set
            {
                value = Math.Max(0, Math.Min(MaxVolume, value));
                if (value == volume)
                    return;
                volume = value;
                VolumeChanged?.Invoke(this, new VolumeChangedEventArgs(volume, muted));
            }
        }

        public bool Muted
        {
            get => muted;
            set
            {
                if (value == muted)
                    return;
                muted = value;
                VolumeChanged?.Invoke(this, new VolumeChangedEventArgs(volume, muted));
            }
        }

        /// <summary>
        /// Loading, then Playing once the first bytes of the stream arrive, or Failed. A Pause/Stop/Play meanwhile wins.
        /// </summary>
        public async Task<IMediaItem> Play(IMediaItem mediaItem)
        {
            int mine = Interlocked.Increment(ref attempt);
            SetState(MediaPlayerState.Loading);
            bool opened = await Open(mediaItem?.MediaUri);
            if (mine == attempt)
                SetState(opened ? MediaPlayerState.Playing : MediaPlayerState.Failed);
            return mediaItem;
        }

        public Task Pause()
        {
            Interlocked.Increment(ref attempt);
            SetState(MediaPlayerState.Paused);
            return Task.CompletedTask;
        }

        public Task Stop()
        {
            Interlocked.Increment(ref attempt);
            SetState(MediaPlayerState.Stopped);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Open reads at most 16 bytes and then closes the connection, so no sound plays and the
        /// state never passes through Buffering, unlike the real player, which keeps streaming.
        /// </summary>
        static async Task<bool> Open(string uri)
        {
            try
            {
                using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                using (var response = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    if (!response.IsSuccessStatusCode)
                        return false;
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        return await stream.ReadAsync(new byte[16], 0, 16, cancel.Token) > 0;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        void SetState(MediaPlayerState state)
        {
            if (State == state)
                return;
            State = state;
            StateChanged?.Invoke(this, new StateChangedEventArgs(state));
        }
    }
}
