using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The models of the local reference data, filtered by the search text as the user types.
    /// </summary>
    public partial class NewModificationsPageViewModel : ObservableObject
    {
        private readonly IModificationsService _modificationsService = Extensions.Provider.GetService<IModificationsService>();
        private ModificationModel[] _allModifications = [];
        private string _searchText = string.Empty;

        /// <summary>
        /// Raised after the list was filtered, so the page shows its first row.
        /// </summary>
        public event Action ScrollToStart;

        [ObservableProperty]
        private IEnumerable<ModificationModel> modifications = [];

        [ObservableProperty]
        private bool isBusy;

        public string RequestNewModelBtnText => SharedAppResource.RequestNewModel;

        public async Task LoadModifications()
        {
            IsBusy = true;
            try
            {
                _allModifications = await _modificationsService.GetModifications();
                Modifications = Filter();
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private void SerchTextChange(string text)
        {
            _searchText = text ?? string.Empty;
            Modifications = Filter();
            ScrollToStart?.Invoke();
        }

        /// <summary>
        /// Every word of the search text must occur in the model's full name, in any case.
        /// </summary>
        private ModificationModel[] Filter()
        {
            var words = _searchText.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return _allModifications
                .Where(m => words.All(w => m.FullName.Contains(w, StringComparison.OrdinalIgnoreCase)))
                .ToArray();
        }
    }
}
