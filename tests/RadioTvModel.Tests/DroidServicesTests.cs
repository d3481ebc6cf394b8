/*
 * Tests the Android-side launcher, theme and status bar services against the window and
 * application context of the one Activity that AppHost.Start launches. Each test reads back what
 * the service wrote, either bar colours and system UI flags on the window or intents recorded by
 * the context. Shared state that a test changes, such as the installed package list or the SDK
 * level, is restored in a finally block, because every test uses the same Activity.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using RadioTvModel.Droid.Services;
using RadioTvModel.Models;
using Xunit;
using AppContext = Android.App.Application;
using AppThemeService = RadioTvModel.Services.ThemeService;
using Color = Xamarin.Forms.Color;
using Xamarin.Forms.Platform.Android;

namespace RadioTvModel.Tests
{
    public class DroidServicesTests
    {
        /// <summary>
        /// The window of the single Activity, so each test sees the flags and colours left by
        /// earlier calls.
        /// </summary>
        static Window Window => AppHost.Activity.Window;

        /// <summary>
        /// Gives the expected status bar colours through its Dark and Light hex values.
        /// </summary>
        static readonly AccentColor accent = AppThemeService.AccentColors.First();

        static Theme Theme(TypesTheme type) => new Theme { Type = type };

        [Fact]
        public void TheLauncherStartsOnlyAnInstalledApp()
        {
            AppHost.Start();
            var launcher = new LauncherService();
            var packages = AppContext.Context.PackageManager.InstalledPackages;
            packages.Add("com.example.installed");
            try
            {
                // Counted before the calls, so only intents started here are compared.
                var started = AppContext.Context.StartedIntents.Count;

                Assert.False(launcher.CanLaunch("com.example.missing"));
                Assert.False(launcher.Launch("com.example.missing").Result);
                // A missing package gives false from both calls and starts no intent.
                Assert.Equal(started, AppContext.Context.StartedIntents.Count);

                Assert.True(launcher.CanLaunch("com.example.installed"));
                Assert.True(launcher.Launch("com.example.installed").Result);
                Assert.Equal("com.example.installed", AppContext.Context.StartedIntents.Last().Package);
            }
            finally
            {
                packages.Remove("com.example.installed");
            }
        }

        [Fact]
        public void TheThemeSetsTheBarsFromApi23On()
        {
            AppHost.Start();
            var service = new ThemeService();

            // At SDK level R, a dark theme sets the status bar to the accent's Dark colour, the
            // navigation bar to silver, and both light-bar flags.
            service.ChangeThemeApp(Theme(TypesTheme.Dark), accent);
            Assert.Equal(Color.FromHex(accent.Dark).ToAndroid(), Window.StatusBarColor);
            Assert.Equal(Android.Graphics.Color.Silver, Window.NavigationBarColor);
            Assert.True(Window.DecorView.SystemUiVisibility.HasFlag((StatusBarVisibility)(SystemUiFlags.LightStatusBar | SystemUiFlags.LightNavigationBar)));

            service.ChangeThemeApp(Theme(TypesTheme.Light), accent);
            Assert.Equal(Color.FromHex(accent.Light).ToAndroid(), Window.StatusBarColor);
            Assert.Equal(Android.Graphics.Color.Black, Window.NavigationBarColor);
            // The light theme clears every flag, back to Visible.
            Assert.Equal(StatusBarVisibility.Visible, Window.DecorView.SystemUiVisibility);

            // Lollipop MR1 is API 22; below 23 a dark theme still takes the accent's Light colour,
            // and finally puts R back.
            Build.VERSION.SdkInt = BuildVersionCodes.LollipopMr1;
            try
            {
                service.ChangeThemeApp(Theme(TypesTheme.Dark), accent);
                Assert.Equal(Color.FromHex(accent.Light).ToAndroid(), Window.StatusBarColor);
            }
            finally
            {
                Build.VERSION.SdkInt = BuildVersionCodes.R;
            }
        }

        [Fact]
        public void TheStatusBarHidesFullScreenAndShowsWithTheThemeAgain()
        {
            AppHost.Start();
            var statusBar = new StatusBarImplementation();

            statusBar.HideStatusBar();
            var flags = (SystemUiFlags)Window.DecorView.SystemUiVisibility;
            // HasFlag with a combined value passes only if all four flags are set.
            Assert.True(flags.HasFlag(SystemUiFlags.Fullscreen | SystemUiFlags.HideNavigation | SystemUiFlags.ImmersiveSticky | SystemUiFlags.LowProfile));

            // Black first, so the next assert proves that ShowStatusBar sets the theme colour
            // again.
            Window.SetStatusBarColor(Android.Graphics.Color.Black);
            statusBar.ShowStatusBar();
            flags = (SystemUiFlags)Window.DecorView.SystemUiVisibility;
            Assert.False(flags.HasFlag(SystemUiFlags.Fullscreen));
            Assert.NotEqual(Android.Graphics.Color.Black, Window.StatusBarColor);
        }
    }
}
