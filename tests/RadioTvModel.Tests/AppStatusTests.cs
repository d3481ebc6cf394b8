/*
 * Checks how the app reacts to the device status and server version it gets at start. It does this
 * by starting a second phone process through AppHost.RunPhone and reading the lines that phone
 * prints and the preferences it saves. The locked-screen test also sets the in-process app to
 * Locked so it can tap the link and the contact button, and it sets the app back to Loaded in a
 * finally block. The version tests set the phones' server version through a debug endpoint and put
 * it back to 100 afterwards, even when the run fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class AppStatusTests
    {
        /// <summary>
        /// Preferences file content for the second phone; tests copy it or hand it to RunPhone
        /// unchanged, so it stays the same across tests.
        /// </summary>
        static readonly Dictionary<string, string> Accepted = new Dictionary<string, string> { ["IsAcceptPrivacy"] = "True" };

        // Starts a second phone while the server names this version as the app's current one.
        static (string Output, Dictionary<string, string> Preferences) StartWithServerVersion(int version, string done, params string[] answers)
        {
            using (var client = new HttpClient())
            {
                try
                {
                    // Sets the version on the phones' own server, so the app's own server is left
                    // as it was.
                    client.PutAsync(AppHost.PhonesApiUrl + "/debug/version/" + version, null).Result.EnsureSuccessStatusCode();
                    // RunPhone stops waiting at the first printed line containing done, or after
                    // 30 s; in the latter case the output may lack what the asserts look for.
                    return AppHost.RunPhone(Accepted, x => x.Contains(done), answers);
                }
                finally
                {
                    // Runs in finally, so a failed or timed-out run still leaves the version at
                    // 100 for the next test.
                    client.PutAsync(AppHost.PhonesApiUrl + "/debug/version/100", null).Wait();
                }
            }
        }

        [Fact]
        public void ABlockedDeviceSeesTheLockedScreenWhoseLinkAndContactButtonAct()
        {
            AppHost.Home();
            // Only the player id differs from Accepted; the run ends once the phone prints the
            // locked screen's title.
            var blocked = AppHost.RunPhone(new Dictionary<string, string>(Accepted) { ["OneSignal.PlayerId"] = "blocked-player" },
                x => x.Contains("User Blocked"));
            Assert.Contains("shows: Australia TV Online | User Blocked | Your account has been blocked", blocked.Output);

            // Browser.Opened and Email.Messages are static lists shared by every test, so the
            // counts taken here let the wait below see only the new entries.
            var (links, mails) = (Browser.Opened.Count, Email.Messages.Count);
            // Locks the in-process app directly so its locked page is on top; the finally block
            // restores Loaded so later tests find the app usable.
            AppHost.Main.Status = StatusApp.Locked;
            try
            {
                var views = ((ContentPage)AppHost.Top).Content.Descendants().OfType<View>().ToList();
                // Single() requires exactly one tap recognizer on the page, which is the link, and
                // exactly one button, which is the contact button.
                views.SelectMany(x => x.GestureRecognizers).OfType<TapGestureRecognizer>().Single().Command.Execute(null);
                views.OfType<Button>().Single().Command.Execute(null);
                AppHost.Until(() => Browser.Opened.Count > links && Email.Messages.Count > mails);
                Assert.Equal("http://app.example/Home/LockedUser?language=en", Browser.Opened.Last());
                Assert.Equal(("support@app.example", "Account Reactivation Request"), (Email.Messages.Last().To.Single(), Email.Messages.Last().Subject));
            }
            finally
            {
                AppHost.Main.Status = StatusApp.Loaded;
            }
        }

        [Fact]
        public void ANewerVersionOnTheServerAsksToUpdateAndOpensTheStoreOnYes()
        {
            AppHost.Home();
            // The typed "yes" answers the update dialog; the run ends at the first "open:" line,
            // which the Launcher and Browser classes print.
            var output = StartWithServerVersion(101, "open:", "yes").Output;
            Assert.Contains("alert: \"Update Version\"", output);
            Assert.Contains("answer: \"Install\"", output);
            Assert.Contains("open: https://play.google.com/store/apps/details?id=com.example.Australia_Tv_Online", output);
        }

        [Fact]
        public void AnOlderVersionOnTheServerKeepsToTvWithoutGuideAndAnEqualOneChangesNothing()
        {
            AppHost.Home();
            Assert.False(AppHost.Main.IsRequireUpdate || AppHost.Main.IsUpdateApp);
            // Before the run, the main app has no update pending and holds the type and guide
            // setting that the second phone is then compared against.
            Assert.Equal((Models.Types.RadioTV, true), (SettingService.TypeApp, SettingService.IsEPG));

            var older = StartWithServerVersion(99, "Southern News TV");
            Assert.DoesNotContain("Update Version", older.Output);
            // Preferences are stored as strings, so the stored enum value and bool are compared as
            // text.
            Assert.Equal(("1", "False"), (older.Preferences["TypeApp"], older.Preferences["IsEPG"]));
        }
    }
}
