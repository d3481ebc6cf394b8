// Stands in for MediaManager.Forms.VideoView: a view with the three bindable settings the app sets; it draws nothing.
using MediaManager.Playback;
using Xamarin.Forms;

namespace MediaManager.Forms
{
    /// <summary>
    /// AutoPlay and Repeat only store values here, while in MediaManager they start playback and
    /// loop it.
    /// </summary>
    public class VideoView : Xamarin.Forms.View
    {
        public static readonly BindableProperty ShowControlsProperty =
            BindableProperty.Create(nameof(ShowControls), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoView), true);

        public static readonly BindableProperty RepeatProperty =
            BindableProperty.Create(nameof(Repeat), typeof(RepeatMode), typeof(VideoView), RepeatMode.Off);

        public bool ShowControls
        {
            get => (bool)GetValue(ShowControlsProperty);
            set => SetValue(ShowControlsProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public RepeatMode Repeat
        {
            get => (RepeatMode)GetValue(RepeatProperty);
            set => SetValue(RepeatProperty, value);
        }
    }
}
