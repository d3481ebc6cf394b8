namespace RadioTvModel.Models
{
    /// <summary>
    /// Option table for host theme color
    /// </summary>
    public class Color
    {
        /// <summary>
        /// Content Backgroaund Color Id
        /// </summary>
        public int ColorId { get; set; }

        /// <summary>
        /// Backgroaund Accent Color
        /// </summary>
        public string AccentColor { get; set; }
    }
}
