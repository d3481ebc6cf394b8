/*
 * Checks a start. On the shared host, the server gets the device (version, OS and push player id),
 * and the settings the server sends back are stored, with the home rows filled. A second phone is
 * started with an empty data folder and an address where no server answers, and it has to reach
 * the home page without a crash or the policy page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AndroidHost;
using Newtonsoft.Json.Linq;
using RadioTvModel.Models;
using RadioTvModel.Services;
using RadioTvModel.ViewModels;
using Xunit;

namespace RadioTvModel.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartSendsTheDeviceStoresTheSettingsAndShowsTheHomeRows()
        {
            AppHost.Start();

            // The server stub keeps every registration it receives; the last one is from this
            // start.
            var user = JArray.Parse(AppHost.Get("/debug/users")).Last;
            Assert.Equal("100", (string)user["AppVersion"]);
            Assert.Equal("Android", (string)user["DeviceOS"]);
            Assert.Equal(NotificationService.PlayerId, (string)user["PlayerId"]);

            Assert.Equal(Types.RadioTV, SettingService.TypeApp);
            Assert.Equal(TypesCategory.RadioTV, SettingService.Category);
            Assert.Equal("test-interstitial", SettingService.InterstitialId);
            Assert.False(SettingService.IsPro);
            Assert.Equal(StatusApp.Loaded, AppHost.Main.Status);
            Assert.Contains(AppHost.Main.MenuPageViewModel.MenuItems, x => x.Page == Pages.FavoritePage);

            // Only rows that hold at least one station count, in their home order.
            var rows = AppHost.Main.HomePageViewModel.HomeItems.Where(x => x.RadioTvs?.Count > 0).Select(x => x.Model.Name);
            Assert.Equal(new[] { "Last", "Populars", "Favorites" }, rows);
            Assert.Contains(Phone.Lines, x => x.StartsWith("screen: HomePage"));
        }

        [Fact]
        public void WithoutTheServerTheAppStaysOnTheSplash()
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            var start = new ProcessStartInfo("dotnet", $"\"{AppHost.Output("stubs/Phone", "Phone.dll")}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["XDG_DATA_HOME"] = data;
            // Port 9 on the loopback address, where no server answers.
            start.Environment["RADIOTV_API_URL"] = "http://127.0.0.1:9";
            using (var phone = Process.Start(start))
            {
                // The phone gets 6 s to try the server and go on.
                System.Threading.Thread.Sleep(6000);
                // Standard input is closed before all output is read; ReadToEnd only returns once
                // the phone closes its output.
                phone.StandardInput.Close();
                var output = phone.StandardOutput.ReadToEnd();
                phone.WaitForExit();

                // Exit code 0 means the phone ended normally after losing the server.
                Assert.Equal(0, phone.ExitCode);
                Assert.Contains("screen: HomePage", output);
                Assert.DoesNotContain("PolicyPage", output);
                Assert.DoesNotContain("crash", output);
            }
        }
    }
}
