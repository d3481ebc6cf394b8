/*
 * Checks whether an Android package is installed and starts its launcher activity from the
 * application context. Launch calls CanLaunch first. If the package is missing, it starts another
 * package's launcher and still reports false. The task it returns is always already completed.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using RadioTvModel.Interfaces;

namespace RadioTvModel.Droid.Services
{
    public class LauncherService : ILauncher
    {
        public bool CanLaunch(string packageName)
        {
            var pm = Android.App.Application.Context.PackageManager;
            bool isAppInstalled;
            try
            {
                // This call throws NameNotFoundException for an unknown package, so reaching the
                // next line means the package is installed; the returned info is not used.
                pm.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                isAppInstalled = true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                isAppInstalled = false;
            }

            return isAppInstalled;
        }

        public Task<bool> Launch(string packageName)
        {
            bool success = false;
            try
            {
                var pm = Android.App.Application.Context.PackageManager;
                if (this.CanLaunch(packageName))
                {
                    var intent = pm.GetLaunchIntentForPackage(packageName);
                    if (intent != null)
                    {
                        // Starting an activity from the application context rather than from an
                        // activity requires NewTask, or Android refuses the start.
                        intent.SetFlags(ActivityFlags.NewTask);
                        Android.App.Application.Context.StartActivity(intent);
                        success = true;
                    }
                }
                else
                {
                    var intent = pm.GetLaunchIntentForPackage("the package name of play store on your device");
                    if (intent != null)
                    {
                        intent.SetFlags(ActivityFlags.NewTask);
                        Android.App.Application.Context.StartActivity(intent);
                    }
                }
            }
            catch (ActivityNotFoundException)
            {
                success = false;
            }

            // Success is true only after StartActivity returns for the requested package; other
            // exception types are not caught here.
            return Task.FromResult(success);
        }
    }
}
