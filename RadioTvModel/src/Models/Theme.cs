/*
 * Models for theme, accent-colour and language choices; ThemeService builds the Theme and
 * AccentColor lists and resolves which hex value applies.
 */
namespace RadioTvModel.Models
{
    public class Theme
    {
        /// <summary>
        /// 0 is Auto, whose Type follows the OS theme; 1 to 4 are fixed themes.
        /// </summary>
        public int ThemeId { get; set; }

        public string Name { get; set; }

        public TypesTheme Type { get; set; }
    }

    public enum TypesTheme
    {
        Light,
        Dark
    }

    /// <summary>
    /// An accent colour in its light and dark hex values.
    /// </summary>
    public class AccentColor
    {
        public int ColorId { get; set; }

        public string Light { get; set; }

        public string Dark { get; set; }
    }

    public class Language
    {
        public string LanguageName { get; set; }

        public string LanguageCode { get; set; }
    }
}
