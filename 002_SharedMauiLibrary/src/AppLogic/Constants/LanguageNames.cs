/*
 * Looks up a culture's display name by its two-letter language code in a fixed table, and falls
 * back to the culture's NativeName for codes the table lacks.
 */
using System.Globalization;

namespace SharedMauiLibrary.AppLogic.Constants
{
    /// <summary>
    /// Each language's name in its own language, as the language list shows it.
    /// </summary>
    public static class LanguageNames
    {
        private static readonly Dictionary<string, string> NAMES = new()
        {
            { "cs", "Čeština" },
            { "de", "Deutsch" },
            { "en", "English" },
            { "es", "Español" },
            { "fr", "Français" },
            { "it", "Italiano" },
            { "lt", "Lietuvių" },
            { "pl", "Polski" },
            { "pt", "Português" },
            { "ro", "Română" },
            { "sl", "Slovenščina" },
            { "uk", "Українська" },
            { "sr", "Srpski" },
            { "ru", "Русский" },
        };

        /// <summary>
        /// The region is ignored: "pt-BR" and "pt-PT" both give "Português".
        /// </summary>
        public static string Of(CultureInfo culture) =>
            NAMES.TryGetValue(culture.TwoLetterISOLanguageName, out var name) ? name : culture.NativeName;
    }
}
