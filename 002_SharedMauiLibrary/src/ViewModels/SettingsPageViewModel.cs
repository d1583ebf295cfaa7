/*
 * Loads the current driver through the account service into bindable fields. It derives a
 * localized connection status from the device's network state and from the server's answer about
 * the driver's car carrier. The constructor starts the load without waiting, so the fields stay
 * empty and no carrier status is shown until the driver arrives. Messenger registrations keep the
 * view current: a language change recomputes only the status text, while a trailer change reloads
 * the whole driver and then the status. The other commands open the manual or a support email,
 * show the log text, switch the theme and delete the account after a confirmation.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models.CourierModels;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The settings tab: the driver's data from the server, language, manual, support, theme,
    /// account, logs, version and connection status.
    /// </summary>
    public partial class SettingsPageViewModel : ObservableObject
    {
        /// <summary>
        /// Manual links per language, supplied by the caller; OpenManual needs an English entry as
        /// its fallback.
        /// </summary>
        private readonly Dictionary<Language, string> _manualUrls;
        private readonly IAccountService _accountService = Extensions.Provider.GetService<IAccountService>();
        private readonly IServerService _serverService = Extensions.Provider.GetService<IServerService>();
        private readonly IPopupService _popupService = Extensions.Provider.GetService<IPopupService>();
        /// <summary>
        /// Null until the first GetDriver call completes; UpdateStatus checks for it before asking
        /// the server.
        /// </summary>
        private DriverModel _driver;

        public LoacalizationStringsViewModel LoacalizationStrings { get; } = Extensions.Provider.GetService<LoacalizationStringsViewModel>();

        [ObservableProperty]
        private string company;

        /// <summary>
        /// The driver's trailer.
        /// </summary>
        [ObservableProperty]
        private string roadTrain;

        [ObservableProperty]
        private string vin;

        [ObservableProperty]
        private string carCarrierNumber;

        [ObservableProperty]
        private string phone;

        [ObservableProperty]
        private string supportEmail;

        [ObservableProperty]
        private string connectStatus;

        /// <summary>
        /// Starts from the stored setting. The toolkit calls OnIsDarkThemeChanged only when a later
        /// value differs, so this initial value does not reapply the theme.
        /// </summary>
        [ObservableProperty]
        private bool isDarkTheme = AppData.IsDarkTheme;

        public string Version { get; }

        /// <summary>
        /// Opens the language list.
        /// </summary>
        public IAsyncRelayCommand ChangeLanguage { get; }

        public SettingsPageViewModel(Dictionary<Language, string> manualUrls, string version)
        {
            _manualUrls = manualUrls;
            Version = version;
            ChangeLanguage = new AsyncRelayCommand(_popupService.SelectLanguage);

            LoadDriver();

            WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, (r, m) => UpdateStatus());
            WeakReferenceMessenger.Default.Register<ChangeTrailerMessage>(this, (r, m) => LoadDriver());
        }

        private async Task LoadDriver()
        {
            _driver = await _accountService.GetDriver();

            Company = _driver.Company;
            RoadTrain = _driver.TrailerName;
            Vin = _driver.Vin;
            CarCarrierNumber = _driver.CarCarrierNumber;
            // Falls back to the account service's phone when the server's driver record has none.
            Phone = _driver.Phone ?? _accountService.Phone;
            SupportEmail = _driver.SupportEmail;

            // The status depends on the driver's CarCarrierId, so it is refreshed after every
            // load.
            await UpdateStatus();
        }

        /// <summary>
        /// Shows whether the phone is online and the driver's car carrier is active.
        /// </summary>
        public async Task UpdateStatus()
        {
            // Checked before the driver, so an offline device shows NoInternet even while the
            // driver is still loading.
            if (Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
            {
                ConnectStatus = SharedAppResource.NoInternet;
                return;
            }

            // Without a driver there is no carrier id to ask about, and ConnectStatus keeps its
            // previous text.
            if (_driver == null)
            {
                return;
            }

            try
            {
                ConnectStatus = await _serverService.IsCarCarrierActive(_driver.CarCarrierId)
                    ? SharedAppResource.CarCarrierActive
                    : SharedAppResource.CarCarrierInactive;
            }
            catch (HttpRequestException)
            {
                // A failed request is shown as no internet; other exceptions from the server call
                // are not caught here.
                ConnectStatus = SharedAppResource.NoInternet;
            }
        }

        partial void OnIsDarkThemeChanged(bool value)
        {
            // Persists the choice first, then applies it to the running app at once.
            AppData.IsDarkTheme = value;
            Application.Current.UserAppTheme = value ? AppTheme.Dark : AppTheme.Light;
        }

        /// <summary>
        /// The manual in the current language, or the English one when there is none.
        /// </summary>
        [RelayCommand]
        private async Task OpenManual()
        {
            if (!_manualUrls.TryGetValue(AppData.CurrentLanguage, out string url))
            {
                // Throws KeyNotFoundException if the dictionary has no English entry either.
                url = _manualUrls[Language.English];
            }

            await Launcher.Default.OpenAsync(url);
        }

        [RelayCommand]
        private async Task OpenSupportEmail()
        {
            if (string.IsNullOrEmpty(SupportEmail))
            {
                return;
            }

            await Email.Default.ComposeAsync(new EmailMessage { To = [SupportEmail] });
        }

        [RelayCommand]
        private async Task ShowLogs()
        {
            await _popupService.DisplayAlertCostom(SharedAppResource.Logs, Extensions.LogService.GetLogs(), SharedAppResource.Ok);
        }

        /// <summary>
        /// After a confirmation the account is removed on the server; the account service then
        /// logs out, which brings back the phone page.
        /// </summary>
        [RelayCommand]
        private async Task DeleteAccount()
        {
            bool result = await _popupService.DisplayYesNOPopup(
                SharedAppResource.Warning,
                SharedAppResource.DeleteAccountWarning,
                SharedAppResource.No,
                SharedAppResource.Yes);

            // Only a true answer from the popup leads on to the deletion.
            if (!result)
            {
                return;
            }

            await _accountService.DeleteAccount();
        }
    }
}
