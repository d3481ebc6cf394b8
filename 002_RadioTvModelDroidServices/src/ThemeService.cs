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
            // API 23 and up; LightStatusBar exists from 23 and LightNavigationBar only from 26.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                var window = Xamarin.Essentials.Platform.CurrentActivity;
                // Without this flag the window ignores the status and navigation bar colours set
                // below.
                window.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                switch (theme.Type)
                {
                    case TypesTheme.Light:
                        window.Window.SetStatusBarColor(Xamarin.Forms.Color.FromHex(accentColor.Light).ToAndroid());
                        window.Window.SetNavigationBarColor(Android.Graphics.Color.Black);
                        // Clears any light bar flags left by a previous dark theme so the icons
                        // turn light again.
                        window.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                        break;
                    case TypesTheme.Dark: // Dark Theme
                        window.Window.SetStatusBarColor(Xamarin.Forms.Color.FromHex(accentColor.Dark).ToAndroid());
                        window.Window.SetNavigationBarColor(Android.Graphics.Color.Silver);

                        // Add the ability to change the color of the text and icons of the status bar
                        var uiOptions = (int)window.Window.DecorView.SystemUiVisibility;
                        uiOptions |= (int)SystemUiFlags.LightStatusBar;
                        uiOptions |= (int)SystemUiFlags.LightNavigationBar;


                        window.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
