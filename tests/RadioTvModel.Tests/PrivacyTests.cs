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
                return;
            }

            var page = Assert.IsType<PolicyPage>(AppHost.Top);
            Phone.Back();
            Assert.Same(page, AppHost.Top);

            AppHost.AcceptPrivacy();

            Assert.True(SettingService.IsAcceptPrivacy);
            Assert.IsNotType<PolicyPage>(AppHost.Top);
        }
    }
}
