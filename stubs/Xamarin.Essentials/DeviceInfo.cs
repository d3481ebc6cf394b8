// Stands in for Xamarin.Essentials AppInfo, DeviceInfo, DeviceDisplay and Connectivity: facts of this machine.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        /// <summary>
        /// android:versionCode of the AndroidManifest.xml next to the program, else "1".
        /// </summary>
        public static string BuildString
        {
            get
            {
                try
                {
                    var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
                    var code = manifest.Root?.Attribute(XName.Get("versionCode", "http://schemas.android.com/apk/res/android"))?.Value;
                    return string.IsNullOrWhiteSpace(code) ? "1" : code.Trim();
                }
                catch (Exception)
                {
                    return "1";
                }
            }
        }
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => name ?? string.Empty;
    }

    public readonly struct DeviceIdiom
    {
        readonly string name;

        DeviceIdiom(string name) => this.name = name;

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Manufacturer, Model and VersionString come from this machine (OS platform name, such as
        /// "Unix", host name and OS version), and Platform and Idiom are fixed, while
        /// Xamarin.Essentials reports the phone's own.
        /// </summary>
        public static string Manufacturer => Environment.OSVersion.Platform.ToString();

        public static string Model => Environment.MachineName;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }

    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// The value starts at Internet and changes only when code sets it, while in
        /// Xamarin.Essentials NetworkAccess is read-only and follows the real network.
        /// </summary>
        static NetworkAccess access = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Setting it (as the network would) raises ConnectivityChanged when the value changes.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get => access;
            set
            {
                if (access == value)
                    return;
                access = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }
}
