using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;
public partial class SettingsPage : ContentPage
{
    /// <summary>
    /// Languages missing from this map have no manual link; the view model gets only these entries.
    /// </summary>
    static Dictionary<Language, string> MANUAL_URLS = new Dictionary<Language, string>
    {
        { Language.Serbian, Constans.SERBIAN_USER_MANUAL_URL },
        { Language.English, Constans.ENGLISH_USER_MANUAL_URL },
        { Language.Russian, Constans.RUSSIAN_USER_MANUAL_URL },
        { Language.Ukrainian, Constans.UKRAINIAN_USER_MANUAL_URL },
        { Language.Romanian, Constans.ROMANIAN_USER_MANUAL_URL},
    };

    protected override void OnAppearing()
    {
        base.OnAppearing();

        (BindingContext as SettingsPageViewModel).UpdateStatus();

        (Application.Current.MainPage as MainPage).IsHide = false;
    }

    public void SetTitleView()
    {
        var label = new Label()
        {
            TextColor = Colors.White
        };
        // Takes the style from the second merged resource dictionary, so this depends on the order
        // of MergedDictionaries in the app resources.
        label.Style = Application.Current.Resources.MergedDictionaries.ToArray()[1]["NavTitleLabel"] as Style;

        label.VerticalTextAlignment = TextAlignment.Center;
        label.HeightRequest = 56;
        label.VerticalOptions = LayoutOptions.Center;

        // Binds by path rather than setting text once, so the title follows the view model's
        // localization strings when the language changes.
        label.SetBinding(Label.TextProperty, $"{nameof(SettingsPageViewModel.LoacalizationStrings)}.{nameof(SettingsPageViewModel.LoacalizationStrings.Settings)}");

        SetTitleView(this, label);
    }

    public SettingsPage()
    {
        InitializeComponent();

        SetTitleView();

        // The displayed version string is the app version with the current server appended.
        BindingContext = new SettingsPageViewModel(MANUAL_URLS, App.Version + Constans.GetServer());

        WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, async (s, sender) =>
        {
            // Runs again on every language change.
            SetHasNavigationBar(this, true);
        });
    }

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        bool result = await Extensions.Provider.GetService<IPopupService>().DisplayYesNOPopup(
            SharedAppResource.Warning,
            SharedAppResource.LogOutWarning,
            SharedAppResource.No,
            SharedAppResource.Yes);

        // Logout runs only after the user confirms the popup.
        if (!result)
        {
            return;
        }

        await Extensions.Provider.GetService<IAccountService>().Logout();
    }

    private async void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
    {
        var mainPage = Application.Current.MainPage as MainPage;

        // Hides the main page elements before pushing the trailer page; OnAppearing shows them
        // again on return.
        mainPage.IsHide = true;

        await Navigation.PushAsync(new SelectTrailerPage());
    }
}
