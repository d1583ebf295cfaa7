using SharedMauiLibrary.AppLogic.Constants;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The texts of the language and settings pages.
    /// </summary>
    public class LoacalizationStringsViewModel : LocalizedTextsViewModel
    {
        /// <summary>
        /// The current language's name in its own language.
        /// </summary>
        public string LanguageValue => LanguageNames.Of(CultureInfo);

        public string Settings => Get(nameof(Settings));
        public string Company => Get(nameof(Company));
        public string RoadTrain => Get(nameof(RoadTrain));
        public string Vin => Get(nameof(Vin));
        public string Phone => Get(nameof(Phone));
        public string Language => Get(nameof(Language));
        public string Manual => Get(nameof(Manual));
        public string Support => Get(nameof(Support));
        public string DarkMode => Get(nameof(DarkMode));
        public string LogOut => Get(nameof(LogOut));
        public string DeleteAccount => Get(nameof(DeleteAccount));
    }
}
