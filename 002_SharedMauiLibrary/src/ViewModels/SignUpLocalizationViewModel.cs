using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The texts of the sign-in and sign-up pages in the chosen language (one DI singleton), so
    /// that their bindings follow a change of language.
    /// </summary>
    public class SignUpLocalizationViewModel : ObservableObject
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
                    OnPropertyChanged(nameof(SendCodeMessage));
                    OnPropertyChanged(nameof(PhoneNumber));
                    OnPropertyChanged(nameof(GetCode));
                    OnPropertyChanged(nameof(SignUpLabel));
                    OnPropertyChanged(nameof(SignUp));
                    OnPropertyChanged(nameof(Name));
                    OnPropertyChanged(nameof(Surname));
                    OnPropertyChanged(nameof(Company));
                    OnPropertyChanged(nameof(CompanyAddress));
                    OnPropertyChanged(nameof(Email));
                }
            }
        }

        public string SendCodeMessage => Get(nameof(SendCodeMessage));
        public string PhoneNumber => Get(nameof(PhoneNumber));
        public string GetCode => Get(nameof(GetCode));
        public string SignUpLabel => Get(nameof(SignUpLabel));
        public string SignUp => Get(nameof(SignUp));

        // Field labels of the sign-up page.
        public string Name => Get(nameof(Name));
        public string Surname => Get(nameof(Surname));
        public string Company => Get(nameof(Company));
        public string CompanyAddress => Get(nameof(CompanyAddress));
        public string Email => Get(nameof(Email));

        private string Get(string key) => SharedAppResource.ResourceManager.GetString(key, _cultureInfo);
    }
}
