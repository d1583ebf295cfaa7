using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The texts of the language and settings pages in the chosen language (one DI singleton), so
    /// that their bindings follow a change of language.
    /// </summary>
    public class LoacalizationStringsViewModel : ObservableObject
    {
        private CultureInfo _cultureInfo = AppData.CurrentInfo;

        /// <summary>
        /// Setting it re-reads every text in that culture.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get => _cultureInfo;
            set
            {
                if (SetProperty(ref _cultureInfo, value))
                {
                    OnPropertyChanged(nameof(LanguageValue));
                    OnPropertyChanged(nameof(Settings));
                    OnPropertyChanged(nameof(Company));
                    OnPropertyChanged(nameof(RoadTrain));
                    OnPropertyChanged(nameof(Vin));
                    OnPropertyChanged(nameof(Phone));
                    OnPropertyChanged(nameof(Language));
                    OnPropertyChanged(nameof(Manual));
                    OnPropertyChanged(nameof(Support));
                    OnPropertyChanged(nameof(DarkMode));
                    OnPropertyChanged(nameof(LogOut));
                    OnPropertyChanged(nameof(DeleteAccount));
                }
            }
        }

        /// <summary>
        /// The current language's name in its own language.
        /// </summary>
        public string LanguageValue => LanguageNames.Of(_cultureInfo);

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

        private string Get(string key) => SharedAppResource.ResourceManager.GetString(key, _cultureInfo);
    }
}
