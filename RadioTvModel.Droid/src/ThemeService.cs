/*
 * Recolours the current activity's system bars to match a theme type and accent colour, but only
 * on API 23 and later; older versions are left unchanged. Light themes reset the visibility flags
 * to Visible. Dark themes add light-bar flags on top of whatever flags are already set.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Plugin.CurrentActivity.CrossCurrentActivity;

namespace RadioTvModel.Droid.Services
{
    public class ThemeService : IThemeService
    {
        public void ChangeThemeApp(Theme theme, AccentColor accentColor)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                var activity = Xamarin.Essentials.Platform.CurrentActivity;
                // Without this flag the window ignores the status and navigation bar colours set
                // below.
                activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                switch (theme.Type)
                {
                    case TypesTheme.Light:
                        activity.Window.SetStatusBarColor(Xamarin.Forms.Color.FromHex(accentColor.Light).ToAndroid());
                        activity.Window.SetNavigationBarColor(Android.Graphics.Color.Black);
                        // Resetting to Visible clears any LightStatusBar or LightNavigationBar
                        // flags left by an earlier Dark call.
                        activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                        break;
                    case TypesTheme.Dark: // Dark Theme
                        activity.Window.SetStatusBarColor(Xamarin.Forms.Color.FromHex(accentColor.Dark).ToAndroid());
                        activity.Window.SetNavigationBarColor(Android.Graphics.Color.Silver);

                        // Add the ability to change the color of the text and icons of the status bar
                        var uiOptions = (int)activity.Window.DecorView.SystemUiVisibility;
                        uiOptions |= (int)SystemUiFlags.LightStatusBar;
                        uiOptions |= (int)SystemUiFlags.LightNavigationBar;


                        activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
                        break;
                    // Any other theme type leaves the bars untouched.
                    default:
                        break;
                }
            }
        }
    }
}
