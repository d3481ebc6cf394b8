using RadioTvModel.Models;

namespace RadioTvModel.Interfaces
{
    /// <summary>
    /// Platform side of a theme change (the system bars).
    /// </summary>
    public interface IThemeService
    {
        void ChangeThemeApp(Theme theme, AccentColor accentColor);
    }
}
