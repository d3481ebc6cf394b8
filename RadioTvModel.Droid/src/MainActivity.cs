/*
 * Starts the Android app. It initialises Xamarin.Essentials and Xamarin.Forms, then registers the
 * Android class behind each shared service interface in the DependencyService, and finally hands
 * control to the shared App.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using RadioTvModel.Droid.Services;
using RadioTvModel.Interfaces;
using RadioTvModel.Stubs;
using Xamarin.Forms;

namespace RadioTvModel.Droid
{
    /// <summary>
    /// The launcher activity: starts Xamarin.Forms, registers the platform services and loads the app.
    /// </summary>
    [Activity(Label = "Australia TV Online", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both Init calls need the activity and bundle, so they come after base.OnCreate. All
            // registrations come before LoadApplication, so any DependencyService lookup made
            // while App is being built already finds its implementation.
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            DependencyService.Register<IThemeService, ThemeService>();
            DependencyService.Register<ILauncher, LauncherService>();
            DependencyService.Register<IStatusBarService, StatusBarImplementation>();
            DependencyService.Register<IAdInterstitial, AdInterstitial>();
            DependencyService.Register<IFloatingWidgetService, FloatingWidgetService>();
            DependencyService.Register<ICastService, CastService>();

            LoadApplication(new App());
        }
    }
}
