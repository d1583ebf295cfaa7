using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// Home: the loadings of the chosen tab (current or archive) as cards, and the notice that
    /// the admin sent new loadings.
    /// </summary>
    public partial class LoadingsPageViewModel : ObservableObject
    {
        /// <summary>
        /// The room a card keeps beside its countries label: car count, favourite icon and margins.
        /// </summary>
        private const double CARD_SIDE_WIDTH = 140;

        private readonly ILoadingViewModelConverter _converter;
        private readonly ILoadingService _loadingService = Extensions.Provider.GetService<ILoadingService>();
        private readonly IServerService _serverService = Extensions.Provider.GetService<IServerService>();

        /// <summary>
        /// The page's notice; it is put back in place when new loadings show it again.
        /// </summary>
        public SwipeView Notification { get; init; }

        [ObservableProperty]
        private CurrentLoadingTab currentTab;

        [ObservableProperty]
        private bool isTrailerVisible;

        [ObservableProperty]
        private double width;

        [ObservableProperty]
        private bool isNotification;

        [ObservableProperty]
        private ObservableCollection<ILoadingViewModel> loadings = [];

        public LoadingsPageViewModel(ILoadingViewModelConverter converter)
        {
            _converter = converter;
        }

        partial void OnWidthChanged(double value) => SetCountryLabelWidth();

        /// <summary>
        /// Fetches the driver's loadings from the server, then shows the chosen tab's loadings the
        /// service holds: the driver's loading on the current tab, the admin's and the history on
        /// the archive. Without a connection the held ones are shown.
        /// </summary>
        public async Task UpdateTabs()
        {
            try
            {
                await _serverService.LoadLoadings();
            }
            catch (Exception ex)
            {
                Extensions.LogService?.Log(new Log(nameof(LoadingsPageViewModel), ex.Message, LogType.Server));
            }

            var loadings = CurrentTab == CurrentLoadingTab.LoadingsArchive
                ? _loadingService.AdminLoadings.Concat(_loadingService.HistoryLoadings)
                : new[] { _loadingService.UserLoading }.Where(l => l != null);
            Loadings = new ObservableCollection<ILoadingViewModel>(loadings.Select(_converter.Convert));
            SetCountryLabelWidth();

            if (_loadingService.IsNewFromAdmin && !IsNotification)
                Notification?.Close(false);
            IsNotification = _loadingService.IsNewFromAdmin;
        }

        /// <summary>
        /// A notice swiped away stays away until the admin sends loadings again.
        /// </summary>
        partial void OnIsNotificationChanged(bool value)
        {
            if (!value)
                _loadingService.IsNewFromAdmin = false;
        }

        [RelayCommand]
        private Task ShowCurrentLoadings()
        {
            CurrentTab = CurrentLoadingTab.CurrentLoadings;
            return UpdateTabs();
        }

        [RelayCommand]
        private Task ShowLoadingsArchive()
        {
            CurrentTab = CurrentLoadingTab.LoadingsArchive;
            return UpdateTabs();
        }

        private void SetCountryLabelWidth()
        {
            foreach (var loading in Loadings.OfType<BaseLoadingViewModel>())
                loading.CountryLabelWidth = Math.Max(0, Width - CARD_SIDE_WIDTH);
        }
    }
}
