// Stands in for Plugin.MediaManager's interfaces, item, enums and event args (the members the app uses).
using System;

namespace MediaManager
{
    public interface IMediaManager
    {
        bool KeepScreenOn { get; set; }
        Player.IMediaPlayer MediaPlayer { get; }
        Volume.IVolumeManager Volume { get; }
        Notifications.INotificationManager Notification { get; }
        Player.MediaPlayerState State { get; }
        event EventHandler<Playback.StateChangedEventArgs> StateChanged;
        System.Threading.Tasks.Task<Library.IMediaItem> Play(Library.IMediaItem mediaItem);
        System.Threading.Tasks.Task Pause();
        System.Threading.Tasks.Task Stop();
    }
}

namespace MediaManager.Library
{
    public interface IMediaItem
    {
        string MediaUri { get; set; }
    }

    public class MediaItem : IMediaItem
    {
        public MediaItem(string uri) => MediaUri = uri;

        public string MediaUri { get; set; }
        public string Title { get; set; }
        public string DisplaySubtitle { get; set; }
        public string ImageUri { get; set; }
        public string DisplayImageUri { get; set; }
        public string AlbumImageUri { get; set; }
        public bool IsMetadataExtracted { get; set; }
        public bool IsLive { get; set; }
        public MediaLocation MediaLocation { get; set; }
        public MediaType MediaType { get; set; }
    }

    public enum MediaType
    {
        Default,
        Audio,
        Video,
        Dash,
        Hls,
        SmoothStreaming
    }

    public enum MediaLocation
    {
        Unknown,
        Remote
    }
}

namespace MediaManager.Playback
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(Player.MediaPlayerState state) => State = state;

        public Player.MediaPlayerState State { get; }
    }

    public enum RepeatMode
    {
        Off,
        One,
        All
    }
}

namespace MediaManager.Player
{
    public interface IMediaPlayer
    {
        bool AutoAttachVideoView { get; set; }
        Video.VideoAspectMode VideoAspect { get; set; }
    }

    public enum MediaPlayerState
    {
        Stopped,
        Loading,
        Buffering,
        Playing,
        Paused,
        Failed
    }
}

namespace MediaManager.Video
{
    public enum VideoAspectMode
    {
        None,
        AspectFit,
        AspectFill
    }
}

namespace MediaManager.Volume
{
    public interface IVolumeManager
    {
        int CurrentVolume { get; set; }
        int MaxVolume { get; }
        bool Muted { get; set; }
        event EventHandler<VolumeChangedEventArgs> VolumeChanged;
    }

    public class VolumeChangedEventArgs : EventArgs
    {
        public VolumeChangedEventArgs(int newVolume, bool muted)
        {
            NewVolume = newVolume;
            Muted = muted;
        }

        public int NewVolume { get; }
        public bool Muted { get; }
    }
}

namespace MediaManager.Notifications
{
    public interface INotificationManager
    {
        bool ShowNavigationControls { get; set; }
    }
}

namespace MediaManager.Playlists
{
    /// <summary>
    /// Imported by the app but never used; kept so the namespace exists.
    /// </summary>
    public interface IPlaylist { }
}
