/*
 * Stores the app's progress flags, theme choice and chosen language in MAUI Preferences, each
 * under a key equal to the property's name, and builds a CultureInfo from the stored language.
 * Every getter reads straight from Preferences, so nothing is cached and a value set anywhere is
 * seen at the next read.
 */
using System.Globalization;
using SharedMauiLibrary.AppLogic.Enums;

namespace SharedMauiLibrary.SettingsData
{
    /// <summary>
    /// The app's progress flags and chosen language, kept in the device's preferences so that a
    /// restart resumes where the user left off.
    /// </summary>
    public static class AppData
    {
        /// <summary>
        /// Each flag reads as false until it has been set once, because false is the default passed
        /// when the key is absent.
        /// </summary>
        public static bool IsIntroShowed { get => Preferences.Get(nameof(IsIntroShowed), false); set => Preferences.Set(nameof(IsIntroShowed), value); }
        public static bool IsLanguageSet { get => Preferences.Get(nameof(IsLanguageSet), false); set => Preferences.Set(nameof(IsLanguageSet), value); }
        public static bool IsDbDowland { get => Preferences.Get(nameof(IsDbDowland), false); set => Preferences.Set(nameof(IsDbDowland), value); }
        public static bool IsAdminLoadingPush { get => Preferences.Get(nameof(IsAdminLoadingPush), false); set => Preferences.Set(nameof(IsAdminLoadingPush), value); }
        public static bool IsDarkTheme { get => Preferences.Get(nameof(IsDarkTheme), false); set => Preferences.Set(nameof(IsDarkTheme), value); }

        public static Language CurrentLanguage
        {
            // The language is stored as its int value, and English is the default when none is
            // stored. A stored number that matches no member still casts without error and then
            // gives "en" below.
            get => (Language)Preferences.Get(nameof(CurrentLanguage), (int)Language.English);
            set => Preferences.Set(nameof(CurrentLanguage), (int)value);
        }

        /// <summary>
        /// A new CultureInfo is built on each read from a two-letter code. For example,
        /// Language.Polish gives "pl", and any member not listed, English included, falls to "en".
        /// </summary>
        public static CultureInfo CurrentInfo => new CultureInfo(CurrentLanguage switch
        {
            Language.Czech => "cs",
            Language.German => "de",
            Language.Spain => "es",
            Language.French => "fr",
            Language.Italian => "it",
            Language.Lithuanian => "lt",
            Language.Polish => "pl",
            Language.Portugal => "pt",
            Language.Romanian => "ro",
            Language.Slovenian => "sl",
            Language.Ukrainian => "uk",
            Language.Serbian => "sr",
            Language.Russian => "ru",
            _ => "en"
        });
    }
}
