using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The language page: shows the current language and opens the language list.
    /// </summary>
    public class SetupCountryPageViewModel : ObservableObject
    {
        public LoacalizationStringsViewModel LoacalizationStrings { get; } = Extensions.Provider.GetService<LoacalizationStringsViewModel>();

        public ICommand OpenLanguageList { get; }

        public SetupCountryPageViewModel(ILanguageChangeSevice languageChangeSevice)
        {
            OpenLanguageList = new Command(languageChangeSevice.ChangeLanguage);

            // The page re-reads the shown language after a change.
            WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, (r, m) => OnPropertyChanged(nameof(LoacalizationStrings)));
        }
    }
}
