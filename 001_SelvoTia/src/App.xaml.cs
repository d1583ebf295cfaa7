/*
 * Applies the theme and culture held in AppData at start-up, then hands control to the navigation
 * service and starts notifications. The culture reaches both resource classes and both
 * localization view models before navigation begins. The navigation service gets the account
 * service before NextPage runs. The static helper resets the status bar from the current theme.
 */
using CommunityToolkit.Maui.Behaviors;
using SelvoTia.Pages;
using SelvoTia.Resources;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia;

public partial class App : Application
{
    public static string Version => AppInfo.VersionString;

    public App()
    {
        InitializeComponent();

        UserAppTheme = AppData.IsDarkTheme ? AppTheme.Dark : AppTheme.Light;

        // Texts start in the language the user chose before.
        var culture = AppData.CurrentInfo;
        AppResource.Culture = SharedAppResource.Culture = culture;
        Extensions.Provider.GetService<LoacalizationStringsViewModel>().CultureInfo = culture;
        Extensions.Provider.GetService<SignUpLocalizationViewModel>().CultureInfo = culture;

        var navigation = Extensions.Provider.GetService<INavigationService>();
        navigation.Initialize(Extensions.Provider.GetService<IAccountService>());
        navigation.NextPage();
        Extensions.Provider.GetService<INotificationService>().Initalize();
    }

    /// <summary>
    /// Gives the status bar back the tabs' colour, after a page that set its own.
    /// </summary>
    public static void UpdateStatusBarColor()
    {
        // Returns without change when there is no main page or it carries no StatusBarBehavior.
        if (Current?.MainPage?.Behaviors.OfType<StatusBarBehavior>().FirstOrDefault() is not { } statusBar)
            return;

        // A dark requested theme takes the "darkLigth" resource and any other theme takes
        // "minorColor"; the style is light content either way.
        statusBar.StatusBarColor = (Color)Current.Resources[Current.RequestedTheme == AppTheme.Dark ? "darkLigth" : "minorColor"];
        statusBar.StatusBarStyle = CommunityToolkit.Maui.Core.StatusBarStyle.LightContent;
    }
}
