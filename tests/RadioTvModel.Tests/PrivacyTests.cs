/*
 * Checks that the privacy policy page holds the app until its accept link is reached, and that
 * only a first start shows it. The first test uses the shared app host, resetting the stored
 * acceptance when an earlier test has already accepted. The second test starts separate phones
 * through AppHost.RunPhone with the preferences given, each reading output until its predicate
 * matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidHost;
using RadioTvModel.Services;
using RadioTvModel.Views;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class PrivacyTests
    {
        [Fact]
        public void ThePrivacyPageStaysUntilItsAcceptLinkIsReached()
        {
            AppHost.Start();
            if (SettingService.IsAcceptPrivacy)
            {
                // An earlier test accepted it on the first home load: the menu's privacy entry shows it again.
                SettingService.IsAcceptPrivacy = false;
                AppHost.OpenMenu(Pages.PolicyPage);
                AppHost.Until(() => AppHost.Top is PolicyPage);
            }

            var page = Assert.IsType<PolicyPage>(AppHost.Top);
            Phone.Back();
            // Back leaves the same page instance on top, so the page cannot be left without
            // accepting.
            Assert.Same(page, AppHost.Top);

            AppHost.AcceptPrivacy();

            Assert.True(SettingService.IsAcceptPrivacy);
            Assert.IsNotType<PolicyPage>(AppHost.Top);
        }

        [Fact]
        public void ThePrivacyPageOpensOnTheFirstStartOnly()
        {
            AppHost.Home();
            // Empty preferences stand for a first start; output is read until the policy address
            // shows.
            var first = AppHost.RunPhone(new Dictionary<string, string>(), x => x.Contains("/Home/Privacy"));
            Assert.Contains("screen: PolicyPage", first.Output);
            Assert.Contains($"shows: web: {AppHost.PhonesApiUrl}/Home/Privacy?language=en", first.Output);

            // With the acceptance already stored, the phone goes straight on to the home rows.
            var later = AppHost.RunPhone(new Dictionary<string, string> { ["IsAcceptPrivacy"] = "True" }, x => x.Contains("Southern News TV"));
            Assert.Contains("Southern News TV", later.Output);
            Assert.DoesNotContain("PolicyPage", later.Output);
        }
    }
}
