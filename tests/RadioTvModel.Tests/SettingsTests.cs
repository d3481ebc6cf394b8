/*
 * Checks the theme, colour and language settings: each choice is saved in SettingService and shows
 * on the page, on the accent resource and on the phone's bars at once. Colours takes a snapshot of
 * the four colours, so each case is a single tuple compare. Each test puts the defaults back in a
 * finally block (Auto theme 0, colour 4, an empty language and the former UI culture), because
 * later tests on the same app host expect them; the second test checks those defaults when it
 * starts.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using AndroidHost;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RadioTvModel.Services;
using RadioTvModel.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace RadioTvModel.Tests
{
    public class SettingsTests
    {
        // The page's background, the accent colour and the phone's status and navigation bars.
        static (Color, Color, string, string) Colours() => (AppHost.Top.BackgroundColor, (Color)Application.Current.Resources["AccentColor"],
            AppHost.Activity.Window.StatusBarColor.ToString(), AppHost.Activity.Window.NavigationBarColor.ToString());

        [Fact]
        public void AChosenThemeAndColourAreSavedAndRecolourTheAppAndItsBarsAtOnce()
        {
            AppHost.Home();
            AppHost.OpenMenu(Pages.ThemePage);
            AppHost.Until(() => AppHost.Top is ThemePage);
            var page = AppHost.Main.ThemePageViewModel;
            try
            {
                page.SelectedTheme = page.Themes.Single(x => x.Name == "Dark");
                page.SelectedColorCommand.Execute(page.Colors.Single(x => x.Model.ColorId == 6));

                // Choosing the theme named Dark stores ThemeId 4, and the colour is stored by its
                // ColorId.
                Assert.Equal((4, 6), (SettingService.ThemeId, SettingService.ColorId));
                Assert.Equal((Color.FromHex("#37474F"), Color.FromHex("#BBDEFB"), "#FFBBDEFB", "#FFC0C0C0"), Colours());
            }
            finally
            {
                page.SelectedTheme = page.Themes.Single(x => x.Name == "Auto");
                page.SelectedColorCommand.Execute(page.Colors.Single(x => x.Model.ColorId == 4));
            }
        }

        [Fact]
        public void AutoFollowsThePhonesThemeAndAChosenThemeDoesNot()
        {
            AppHost.Home();
            // These defaults are only present when earlier tests have restored what they changed.
            Assert.Equal((0, 4), (SettingService.ThemeId, SettingService.ColorId));
            try
            {
                // With ThemeId 0, the app follows the phone's theme, so changing Phone.Theme
                // recolours it at once.
                Phone.Theme = OSAppTheme.Dark;
                Assert.Equal((Color.FromHex("#222222"), Color.FromHex("#D1C4E9"), "#FFD1C4E9", "#FFC0C0C0"), Colours());
                Phone.Theme = OSAppTheme.Light;
                Assert.Equal((Color.FromHex("#FFFFFF"), Color.FromHex("#512DA8"), "#FF512DA8", "#FF000000"), Colours());

                // A chosen theme id fixes the look, so the switch to dark on the next line leaves
                // the colours light.
                SettingService.ThemeId = 3;
                Phone.Theme = OSAppTheme.Dark;
                Assert.Equal((Color.FromHex("#DEE4E7"), Color.FromHex("#512DA8"), "#FF512DA8", "#FF000000"), Colours());
            }
            finally
            {
                SettingService.ThemeId = 0;
                Phone.Theme = OSAppTheme.Light;
            }
        }

        [Fact]
        public void SpanishChosenIsConfirmedSavedShownAndSentWithTheNextStart()
        {
            AppHost.Home();
            var culture = CultureInfo.CurrentUICulture;
            // Dialog lines are only looked at from this mark on.
            var seen = Phone.Lines.Length;
            try
            {
                AppHost.OpenMenu(Pages.LanguagePage);
                AppHost.Until(() => AppHost.Top is LanguagePage);
                var page = AppHost.Main.LanguagePageViewModel;
                Assert.Equal("English", page.Languages[0].LanguageName);
                page.CurrentLanguage = page.Languages.Single(x => x.LanguageName == "Español");
                Phone.Answers.Enqueue("yes");
                page.SaveLanguageCommand.Execute(null);
                AppHost.Until(() => AppHost.Top is HomePage);

                Assert.Equal("es", SettingService.Language);
                // Keeps only the alert and answer lines: the confirmation, the answer given to it,
                // and the notice, which is already in Spanish.
                var dialogs = Phone.Lines.Skip(seen).Where(x => x.StartsWith("alert") || x.StartsWith("answer")).ToList();
                Assert.Equal("alert: \"Confirmation\" \"Change Language\" [Yes | No]", dialogs[0]);
                Assert.Equal("answer: \"Yes\"", dialogs[1]);
                Assert.StartsWith("alert: \"Información\"", dialogs[2]);

                // The saved preference file is handed to a new phone, which has to show its home
                // row titles in Spanish.
                var preferences = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Preferences.FilePath));
                Assert.Contains("Radios aleatorias", AppHost.RunPhone(preferences, x => x.Contains("Radios aleatorias")).Output);
                using (var client = new HttpClient())
                {
                    // The server stub's newest user record carries the language the app sent.
                    Assert.Equal("es", (string)JArray.Parse(client.GetStringAsync(AppHost.PhonesApiUrl + "/debug/users").Result).Last["Language"]);
                }
            }
            finally
            {
                SettingService.Language = string.Empty;
                CultureInfo.CurrentUICulture = culture;
            }
        }
    }
}
