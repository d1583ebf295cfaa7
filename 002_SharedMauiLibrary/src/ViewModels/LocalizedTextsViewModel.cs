using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// Texts of SharedAppResource in the chosen language (each subclass one DI singleton), so that
    /// their bindings follow a change of language.
    /// </summary>
    public abstract class LocalizedTextsViewModel : ObservableObject
    {
        private CultureInfo _cultureInfo = AppData.CurrentInfo;

        /// <summary>
        /// Setting it re-reads every text in that culture: an empty property name tells the
        /// bindings that all properties changed.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get => _cultureInfo;
            set
            {
                if (SetProperty(ref _cultureInfo, value))
                {
                    OnPropertyChanged(string.Empty);
                }
            }
        }

        protected string Get(string key) => SharedAppResource.ResourceManager.GetString(key, _cultureInfo);
    }
}
