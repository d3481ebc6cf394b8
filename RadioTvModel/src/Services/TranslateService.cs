/*
 * Looks up localized strings from the LanguageTranslate resources, either from code through the
 * two Translator overloads or from XAML as a markup extension. The language stored in
 * SettingService, when not empty, is applied to the current thread's UI culture on every lookup. A
 * lookup therefore has that side effect, and later culture reads on the same thread see it. Enum
 * options are mapped to resource key names through a table, and ProvideValue turns any lookup that
 * finds nothing into an empty string. GetLanguages returns a fixed list of language names with
 * two-letter codes, sorted by code.
 */
using RadioTvModel.Models;
using RadioTvModel.Translations;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RadioTvModel.Services
{
    /// <summary>
    /// Text is the content property, so XAML can give the resource key without naming the property.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateService : IMarkupExtension
    {
        /// <summary>
        /// Recomputed on each read from SettingService.Language.
        /// </summary>
        public static string CurrentLanguageCode => GetCurrentLanguageCode();

        /// <summary>
        /// The expression-bodied property builds a new dictionary on each access. Its values are
        /// LanguageTranslate property names taken by nameof, which Translator(string) uses as
        /// resource keys.
        /// </summary>
        private static Dictionary<Translate, string> Translations =>
            new Dictionary<Translate, string>
            {
                { Translate.Send , nameof(LanguageTranslate.Button_Text_Send)},
                { Translate.No, nameof(LanguageTranslate.Dialog_Text_No) },
                { Translate.Ok, nameof(LanguageTranslate.Dialog_Text_Ok) },
                { Translate.Yes, nameof(LanguageTranslate.Dialog_Text_Yes) },
                { Translate.Confirmation, nameof(LanguageTranslate.Dialog_Title_Confirmation) },
                { Translate.Error, nameof(LanguageTranslate.Dialog_Title_Error) },
                { Translate.Information, nameof(LanguageTranslate.Dialog_Title_Information) },
                { Translate.About, nameof(LanguageTranslate.Menu_Item_About) },
                { Translate.Color, nameof(LanguageTranslate.Page_Text_Color) },
                { Translate.Description, nameof(LanguageTranslate.Page_Text_Description) },
                { Translate.Petition, nameof(LanguageTranslate.Page_Text_Petition) },
                { Translate.Radio, nameof(LanguageTranslate.Page_Title_Radio) },
                { Translate.Theme, nameof(LanguageTranslate.Page_Text_Theme) },
                { Translate.Favorite, nameof(LanguageTranslate.Page_Title_Favorite) },
                { Translate.Home, nameof(LanguageTranslate.Page_Title_Home) },
                { Translate.More, nameof(LanguageTranslate.Page_Title_More) },
                { Translate.News, nameof(LanguageTranslate.Page_Title_News) },
                { Translate.Search, nameof(LanguageTranslate.Page_Title_Search) },
                { Translate.TV, nameof(LanguageTranslate.Page_Title_TV) },
                { Translate.Save, nameof(LanguageTranslate.Page_Toolbar_Save) },
            };
        public string Text { get; set; }
        /// <summary>
        /// Used only when Text is blank; Translate.Default means no option was chosen.
        /// </summary>
        public Translate Option { get; set; }


        public static string Translator(string text)
        {
            string culture = SettingService.Language;
            // When no language is stored, the thread's existing UI culture is kept. A culture name
            // that CultureInfo does not recognise makes its constructor throw.
            if (!string.IsNullOrEmpty(culture))
            {
                CultureInfo cultureInfo = new CultureInfo(culture);
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }

            // Pointing the resource class at the thread culture makes GetString resolve in that
            // language. ResourceManager.GetString gives null when the key is absent.
            LanguageTranslate.Culture = Thread.CurrentThread.CurrentUICulture;

            return LanguageTranslate.ResourceManager.GetString(text);
        }

        public static string Translator(Translate translate)
        {
            try
            {
                // Options with no entry, such as Default, give an empty string.
                if (!Translations.ContainsKey(translate))
                {
                    return string.Empty;
                }

                return Translator(Translations[translate]);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }

        private static string GetCurrentLanguageCode()
        {
            // A whitespace-only value counts as unset here, while Translator treats only null or
            // empty as unset. Example: with nothing stored and a French UI culture, this returns
            // "fr".
            if (string.IsNullOrWhiteSpace(SettingService.Language))
            {
                return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            }

            return SettingService.Language;
        }

        public static List<Language> GetLanguages()
        {
            // The list is sorted by code with OrderBy, so the result starts ar, cs, de and, for
            // instance, puts hi before hu, even though ko comes before hi in the source list.
            return new List<Language>()
            {
                new Language() {LanguageName = "العربية", LanguageCode = "ar"},
                new Language() {LanguageName = "český ", LanguageCode = "cs"},

                new Language() {LanguageName = "Deutsch", LanguageCode = "de"},

                new Language() {LanguageName = "ελληνικά", LanguageCode = "el"},

                new Language() {LanguageName = "English", LanguageCode = "en"},

                new Language() {LanguageName = "Español", LanguageCode = "es"},

                new Language() {LanguageName = "Suomen", LanguageCode = "fi"},

                new Language() {LanguageName = "Français", LanguageCode = "fr"},

                new Language() {LanguageName = "עברית", LanguageCode = "he"},

                new Language() {LanguageName = "Magyar", LanguageCode = "hu"},

                new Language() {LanguageName = "Bahasa", LanguageCode = "id"},

                new Language() {LanguageName = "Italiano", LanguageCode = "it"},

                new Language() {LanguageName = "日本語 (にほんご)", LanguageCode = "ja"},

                new Language() {LanguageName = "한국어", LanguageCode = "ko"},

                new Language() {LanguageName = "हिन्दी", LanguageCode = "hi"},

                new Language() {LanguageName = "Bahasa Melayu", LanguageCode = "ms"},

                new Language() {LanguageName = "Nederlands", LanguageCode = "nl"},

                new Language() {LanguageName = "Português", LanguageCode = "pt"},

                new Language() {LanguageName = "Română", LanguageCode = "ro"},

                new Language() {LanguageName = "Pусский", LanguageCode = "ru"},

                new Language() {LanguageName = "Svenska", LanguageCode = "sv"},

                new Language() {LanguageName = "ไทย", LanguageCode = "th"},

                new Language() {LanguageName = "Türkçe", LanguageCode = "tr"},

                new Language() {LanguageName = "中文", LanguageCode = "zh"},

                new Language() {LanguageName = "Język polski", LanguageCode = "pl"},

                new Language() {LanguageName = "Slovenčina", LanguageCode = "sk"},

                new Language() {LanguageName = "Shqip", LanguageCode = "sq"},

                new Language() {LanguageName = "Українська", LanguageCode = "uk"},

                new Language() {LanguageName = "Tiếng Việt", LanguageCode = "vi"},
            }.OrderBy(x=> x.LanguageCode).ToList();
        }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            string translation = string.Empty;
            // Text wins over Option when both are set; with neither set, the result stays empty.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                translation = Translator(Text);
            }
            else if (Option != Translate.Default)
            {
                translation = Translator(Option);
            }

            // A null from a missing resource key, or a blank translation, becomes an empty string,
            // so XAML always receives a string.
            if (string.IsNullOrWhiteSpace(translation))
            {
                translation = string.Empty;
            }

            return translation;
        }
    }
}
