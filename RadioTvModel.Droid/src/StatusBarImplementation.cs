/*
 * Switches the current activity's window into and out of immersive full-screen mode. Hiding adds
 * flags to the existing visibility. Showing resets all of them, then asks the theme service to
 * reapply the saved theme and accent, because that reset also drops any light-bar flags the theme
 * had set.
 */
using System.Linq;
using Android.App;
using Android.Views;
using RadioTvModel.Interfaces;
using RadioTvModel.Models;
using RadioTvModel.Services;
using Xamarin.Forms;
using static Plugin.CurrentActivity.CrossCurrentActivity;

namespace RadioTvModel.Droid.Services
{
    public class StatusBarImplementation : IStatusBarService
    {
        private static WindowManagerFlags _originalFlags;
        public StatusBarImplementation()
        {
            // The field is static, so each new instance overwrites the flags captured by the
            // previous one.
            _originalFlags = Current.Activity.Window.Attributes.Flags;
        }
        public void HideStatusBar()
        {
            var activity = Current.Activity;
            // Hides status bar and navigation bar
            var uiOptions = (int)activity.Window.DecorView.SystemUiVisibility;

            uiOptions |= (int)SystemUiFlags.LowProfile;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            // ImmersiveSticky lets a swipe reveal the bars briefly; they then hide again without
            // these flags being cleared.
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;

            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
        }

        public void ShowStatusBar()
        {
            var activity = Current.Activity;
            activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            var accentColor = RadioTvModel.Services.ThemeService.AccentColors.FirstOrDefault(x => x.ColorId == SettingService.ColorId);
            var theme = RadioTvModel.Services.ThemeService.GetTheme(SettingService.ThemeId);

            DependencyService.Get<IThemeService>().ChangeThemeApp(theme, accentColor);
        }
    }
}
