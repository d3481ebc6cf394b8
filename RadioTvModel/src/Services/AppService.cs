/*
 * App-wide compile-time constants: the display name, package identifier, local database name,
 * default colour id and per-platform service keys.
 */
namespace RadioTvModel.Services
{
    public static class AppService
    {
        public const string AppName = "Australia TV Online";
        public const string PackNameApp = "com.galrira.Australia_Tv_Online";
        public const string DBName = "db_australiatv";
        public const int DefaultColorId = 4;

        public const string OneSignalId_Droid = "YOUR_ONESIGNAL_APP_ID";
        public const string AppCenterId_iOS = "YOUR_APPCENTER_APP_SECRET";
        public const string OneSignalId_iOS = "";
    }
}
