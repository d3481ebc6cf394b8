// Stands in for the Android (Mono.Android) types the app calls, Plugin.CurrentActivity and
// Xamarin.Essentials.Platform: activities with a window whose flags and bar colours are kept, a package
// manager over a settable list of installed packages, and the intents started. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Util
{
    public class AndroidRuntimeException : Exception
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21, LollipopMr1, M, N, NMr1, O, OMr1, P, Q, R, S }

    public static class Build
    {
        public static class VERSION
        {
            // Settable, so a test can run the app on an older Android.
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }

    /// <summary>
    /// Holds no values, so nothing can be put in or read back, unlike Android's Bundle, which
    /// stores keyed values for saving and restoring an activity.
    /// </summary>
    public class Bundle
    {
    }
}

namespace Android.Graphics
{
    public readonly record struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b, int a = 255) : this(a << 24 | r << 16 | g << 8 | b)
        {
        }

        public static Color Black => new Color(0, 0, 0);
        public static Color Silver => new Color(192, 192, 192);

        public int ToArgb() => argb;

        public override string ToString() => "#" + argb.ToString("X8");
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class Intent
    {
        // The package whose launcher activity this intent starts.
        public string Package { get; set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public override string ToString() => Package + (Flags == 0 ? "" : " (" + Flags + ")");
    }

    public class Context
    {
        private static readonly PackageManager packageManager = new PackageManager();
        private static readonly List<Intent> started = new List<Intent>();

        // One package manager and one list of started intents for the whole phone.
        public PackageManager PackageManager => packageManager;

        public IReadOnlyList<Intent> StartedIntents
        {
            get { lock (started) return started.ToArray(); }
        }

        public void StartActivity(Intent intent)
        {
            if (!(this is Activity) && !intent.Flags.HasFlag(ActivityFlags.NewTask))
            {
                throw new Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            }
            if (!packageManager.InstalledPackages.Contains(intent.Package))
            {
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            lock (started)
            {
                started.Add(intent);
            }
            AndroidHost.Phone.Write("start activity: " + intent);
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags { Activities = 1 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048 }

    public class PackageInfo
    {
        public string PackageName { get; set; }
    }

    public class PackageManager
    {
        // The packages installed on the phone (none at first).
        public List<string> InstalledPackages { get; set; } = new List<string>();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!InstalledPackages.Contains(packageName))
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo { PackageName = packageName };
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            return InstalledPackages.Contains(packageName) ? new Intent { Package = packageName } : null;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LightNavigationBar = 0x10, ImmersiveSticky = 0x1000, LightStatusBar = 0x2000
    }

    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    // The window's root view (an Android View; only the member the app uses).
    public class DecorView
    {
        public StatusBarVisibility SystemUiVisibility { get; set; }
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        public DecorView DecorView { get; } = new DecorView();
        public Android.Graphics.Color StatusBarColor { get; private set; }
        public Android.Graphics.Color NavigationBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color;

        public void SetNavigationBarColor(Android.Graphics.Color color) => NavigationBarColor = color;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    // Android (here AndroidHost.Phone) drives the lifecycle through the Perform* calls.
    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        /// <summary>
        /// These bodies are empty, and nothing checks that an override calls its base, unlike
        /// Android, which throws SuperNotCalledException when an activity's OnCreate, OnStart,
        /// OnResume, OnPause, OnStop or OnRestart skips the base call.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnRestart() { }

        internal void PerformCreate(Bundle bundle)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = this;
            OnCreate(bundle);
        }

        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformRestart() => OnRestart();
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        private sealed class CurrentActivity : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Here this reads the plugin's slot, and Init writes it, so either Init or an activity's
        /// PerformCreate sets what both Platform.CurrentActivity and CrossCurrentActivity return.
        /// Xamarin.Essentials instead keeps its own current activity, tracked through the lifecycle
        /// callbacks that its Init registers.
        /// </summary>
        public static Activity CurrentActivity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public static void Init(Activity activity, Bundle bundle) => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
    }
}
