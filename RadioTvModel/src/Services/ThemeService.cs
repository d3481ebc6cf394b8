/*
 * Applies the app's light or dark look by swapping Xamarin.Forms merged resource dictionaries and
 * setting an AccentColor resource, using the theme and color ids stored in SettingService. Themes
 * and AccentColors build fresh lists on every access, so the Auto theme's type reflects the OS
 * mode at that moment and edits to a returned item are not kept. InitTheme and the
 * event-handler-shaped ChangeThemeApp both end in the same rebuild. That rebuild finally passes
 * the chosen theme and color to a platform IThemeService when one is registered.
 */
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Resources.Themes;

using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Color = Xamarin.Forms.Color;

namespace RadioTvModel.Services
{
    public static class ThemeService
    {
        public static List<Theme> Themes => GetThemesData();

        public static List<AccentColor> AccentColors => GetColorsData();

        /// <summary>
        /// Passes a null sender and the current OS theme, so startup runs through the same path as
        /// a theme-change event.
        /// </summary>
        public static void InitTheme()
        {
            ChangeThemeApp(null, new AppThemeChangedEventArgs(Application.Current.RequestedTheme));
        }

        public static Theme GetTheme(int themeId)
        {
            // Returns null for an id outside 0 to 4, and the callers here dereference the result,
            // so SettingService.ThemeId must stay in that range.
            return Themes.Where(x => x.ThemeId == themeId).FirstOrDefault();
        }

        public static string GetAccentColor(int ColorId)
        {
            Theme theme = GetTheme(SettingService.ThemeId);
            TypesTheme type = TypesTheme.Light;

            // For Auto, light or dark is decided from the OS here rather than from theme.Type, and
            // an Unspecified OS theme keeps the Light default.
            if (theme.ThemeId == 0)
            {
                switch (Application.Current.RequestedTheme)
                {
                    case OSAppTheme.Unspecified:
                        break;
                    case OSAppTheme.Light:
                        type = TypesTheme.Light;
                        break;
                    case OSAppTheme.Dark:
                        type = TypesTheme.Dark;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                type = theme.Type;
            }

            // Example: ColorId 6 with the Auto theme on a dark OS gives "#BBDEFB", and on a light
            // OS gives "#1976D2". An id outside 1 to 19 leaves accentColor null, so the color id
            // must be one of those.
            AccentColor accentColor = AccentColors.Where(x => x.ColorId == ColorId).FirstOrDefault();
            if (type == TypesTheme.Light)
            {
                return accentColor.Light;
            }
            else
            {
                return accentColor.Dark;
            }
        }

        private static List<Theme> GetThemesData()
        {
            // Ids 1 and 3 are both light and ids 2 and 4 are both dark; they differ only in the
            // resource dictionary that ChangeThemeApp adds for them. The Auto entry's Type is
            // computed each time the list is built.
            return new List<Theme>()
            {
                new Theme { ThemeId = 0, Name = "Auto", Type = GetDefaultTypeTheme() },
                new Theme { ThemeId = 1, Name = "White", Type = TypesTheme.Light },
                new Theme { ThemeId = 2, Name = "Black", Type = TypesTheme.Dark },
                new Theme { ThemeId = 3, Name = "Light", Type = TypesTheme.Light },
                new Theme { ThemeId = 4, Name = "Dark", Type = TypesTheme.Dark },
            };
        }

        private static TypesTheme GetDefaultTypeTheme()
        {
            // Light is the fallback when the OS reports Unspecified.
            TypesTheme result = TypesTheme.Light;
            switch (Application.Current.RequestedTheme)
            {
                case OSAppTheme.Light:
                    result = TypesTheme.Light;
                    break;
                case OSAppTheme.Dark:
                    result = TypesTheme.Dark;
                    break;
                case OSAppTheme.Unspecified:
                default:
                    break;
            }


            return result;
        }

        private static List<AccentColor> GetColorsData()
        {
            // Each color has a Light value used on light themes and a Dark value used on dark
            // ones, and GetAccentColor picks between them.
            return new List<AccentColor>()
            {
                new AccentColor { ColorId = 1, Light = "#D32F2F", Dark = "#FFCDD2" },
                new AccentColor { ColorId = 2, Light = "#C2185B", Dark = "#F8BBD0" },
                new AccentColor { ColorId = 3, Light = "#7B1FA2", Dark = "#E1BEE7" },
                new AccentColor { ColorId = 4, Light = "#512DA8", Dark = "#D1C4E9" },
                new AccentColor { ColorId = 5, Light = "#303F9F", Dark = "#C5CAE9" },
                new AccentColor { ColorId = 6, Light = "#1976D2", Dark = "#BBDEFB" },
                new AccentColor { ColorId = 7, Light = "#0277BD", Dark = "#B3E5FC" },
                new AccentColor { ColorId = 8, Light = "#006064", Dark = "#B2EBF2" },
                new AccentColor { ColorId = 9, Light = "#00796B", Dark = "#B2DFDB" },
                new AccentColor { ColorId = 10, Light = "#2E7D32", Dark = "#C8E6C9" },
                new AccentColor { ColorId = 11, Light = "#33691E", Dark = "#DCEDC8" },
                new AccentColor { ColorId = 12, Light = "#827717", Dark = "#F0F4C3" },
                new AccentColor { ColorId = 13, Light = "#F57F17", Dark = "#FFF9C4" },
                new AccentColor { ColorId = 14, Light = "#FF6F00", Dark = "#FFECB3" },
                new AccentColor { ColorId = 15, Light = "#E65100", Dark = "#FFE0B2" },
                new AccentColor { ColorId = 16, Light = "#BF360C", Dark = "#FFCCBC" },
                new AccentColor { ColorId = 17, Light = "#8D6E63", Dark = "#D7CCC8" },
                new AccentColor { ColorId = 18, Light = "#757575", Dark = "#F5F5F5" },
                new AccentColor { ColorId = 19, Light = "#546E7A", Dark = "#CFD8DC" },
            };
        }

        /// <summary>
        /// Neither the sender nor the event args are read; the OS mode always comes from
        /// Application.Current.RequestedTheme.
        /// </summary>
        public static void ChangeThemeApp(object sender, AppThemeChangedEventArgs e)
        {
            // The dictionary named mainResourceTheme is found, the merged dictionaries are
            // emptied, and it is put back first. This drops the previously applied theme
            // dictionary before the new one is added; without the Clear, theme dictionaries would
            // pile up on each change.
            ResourceDictionary resourceDictionary = Xamarin.Forms.Application.Current.FindByName<ResourceDictionary>("mainResourceTheme");
            Xamarin.Forms.Application.Current.Resources.MergedDictionaries.Clear();
            Xamarin.Forms.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);

            Theme theme = GetTheme(SettingService.ThemeId);

            switch (theme.ThemeId)
            {
                case 0:

                    if (theme.ThemeId == 0)
                    {
                        switch (Application.Current.RequestedTheme)
                        {
                            // With an Unspecified OS theme, no theme dictionary is added and only
                            // mainResourceTheme remains.
                            case OSAppTheme.Unspecified:
                                break;
                            case OSAppTheme.Light:
                                Application.Current.Resources.MergedDictionaries.Add(new WhiteTheme());
                                // Setting Type changes only this freshly built Theme object, which
                                // is the one later passed to the platform service.
                                theme.Type = TypesTheme.Light;
                                break;
                            case OSAppTheme.Dark:
                                Application.Current.Resources.MergedDictionaries.Add(new BlackTheme());
                                theme.Type = TypesTheme.Dark;
                                break;
                            default:
                                break;
                        }
                    }

                    break;
                case 1:
                    Application.Current.Resources.MergedDictionaries.Add(new WhiteTheme());
                    break;
                case 2:
                    Application.Current.Resources.MergedDictionaries.Add(new BlackTheme());
                    break;
                case 3:
                    Application.Current.Resources.MergedDictionaries.Add(new LightTheme());
                    break;
                case 4:
                    Application.Current.Resources.MergedDictionaries.Add(new DarkTheme());
                    break;
                default:
                    break;
            }

            // This lookup and GetAccentColor both key on SettingService.ColorId. The object goes
            // to the platform service, while the resource gets the light or dark hex chosen for
            // the current theme.
            AccentColor accentColor = AccentColors.FirstOrDefault(x => x.ColorId == SettingService.ColorId);
            Application.Current.Resources["AccentColor"] = Color.FromHex(GetAccentColor(SettingService.ColorId));

            // DependencyService.Get returns null when no platform implementation is registered,
            // and the null-conditional call then skips the platform step.
            DependencyService.Get<IThemeService>()?.ChangeThemeApp(theme, accentColor);
        }

    }
}
