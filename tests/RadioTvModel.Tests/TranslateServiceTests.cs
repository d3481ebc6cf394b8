/*
 * Tests that the translator takes its language from the stored setting before the UI culture, and
 * what unknown keys return. The setting and culture are static, so the first test restores both in
 * a finally block.
 */
using System.Globalization;
using RadioTvModel.Services;
using Xunit;

namespace RadioTvModel.Tests
{
    public class TranslateServiceTests
    {
        [Fact]
        public void TheStoredLanguageWinsOverTheSystemOne()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("en");
            try
            {
                SettingService.Language = "es";
                Assert.Equal("es", TranslateService.CurrentLanguageCode);
                Assert.Equal("Sí", TranslateService.Translator(Translate.Yes));

                // With no stored language the UI culture decides: fr becomes the code, yet Yes is
                // expected in English.
                SettingService.Language = string.Empty;
                CultureInfo.CurrentUICulture = new CultureInfo("fr");
                Assert.Equal("fr", TranslateService.CurrentLanguageCode);
                Assert.Equal("Yes", TranslateService.Translator(Translate.Yes));
            }
            finally
            {
                SettingService.Language = string.Empty;
                CultureInfo.CurrentUICulture = new CultureInfo("en");
            }
        }

        [Fact]
        public void AnUnknownKeyGivesNothing()
        {
            Assert.Null(TranslateService.Translator("No_Such_Key"));
            // Default is expected to give an empty string, unlike a missing key, which gives null.
            Assert.Equal(string.Empty, TranslateService.Translator(Translate.Default));
        }
    }
}
