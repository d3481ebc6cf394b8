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
    public enum BuildVersionCodes
    {
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The API level of the phone; settable so a test can run on an older Android.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }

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

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public static Color Black => new Color(0, 0, 0);
        public static Color Silver => new Color(192, 192, 192);

        public int ToArgb() => argb;

        public override string ToString() => "#" + argb.ToString("X8");
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000
    }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class Intent
    {
        /// <summary>The package whose launcher activity this intent starts.</summary>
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

        /// <summary>One package manager for the whole phone; set its InstalledPackages.</summary>
        public PackageManager PackageManager => packageManager;

        /// <summary>Every intent an activity was started for, oldest first (shared by all contexts).</summary>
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
            if (intent.Package == null || !packageManager.InstalledPackages.Contains(intent.Package))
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
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4, KeyboardHidden = 32, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
    }

    public class PackageManager
    {
        /// <summary>The packages installed on the phone (empty at first).</summary>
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
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x80,
        Fullscreen = 0x400,
        ForceNotFullscreen = 0x800,
        TranslucentStatus = 0x4000000,
        TranslucentNavigation = 0x8000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 0x1,
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        LightNavigationBar = 0x10,
        LayoutStable = 0x100,
        LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400,
        Immersive = 0x800,
        ImmersiveSticky = 0x1000,
        LightStatusBar = 0x2000
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1
    }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    /// <summary>The window's root view (Android's View; only the member the app uses).</summary>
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

        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;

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
        /// <summary>The application context.</summary>
        public static Context Context { get; } = new Application();
    }

    /// <summary>An activity; Android (here AndroidHost.Phone) drives its lifecycle through the Perform* calls.</summary>
    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnRestart() { }

        internal void PerformCreate(Bundle bundle)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);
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

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public static void Init(Activity activity, Bundle bundle) => Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(activity, bundle);
    }
}
