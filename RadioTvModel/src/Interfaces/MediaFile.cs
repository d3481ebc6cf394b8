/*
 * Carries what to play, plus the title, subtitle and icon shown for it.
 */
namespace RadioTvModel.Interfaces
{
    /// <summary>
    /// What IPlayerService plays.
    /// </summary>
    public class MediaFile
    {
        public string Source { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Icon { get; set; }
    }
}
