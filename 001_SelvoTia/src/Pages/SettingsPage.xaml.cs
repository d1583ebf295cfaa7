/*
 * Builds a settings screen in code: a scrolling column of bold caption labels and value labels,
 * bound by path to a SettingsPageViewModel, with tappable rows wired to view-model commands or
 * page handlers. The constructor builds the layout and title view before assigning the view model,
 * so every path binding resolves once BindingContext is set. RoadTrain_Tapped sets MainPage.IsHide
 * before pushing the trailer page, and OnAppearing clears it and refreshes the view model's
 * status.
 */
using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;
public partial class SettingsPage : ContentPage
{
    private Switch darkModeSwitch;
    private Label version;

    /// <summary>
    /// Manual link per language, handed to the view model; a language without an entry has no link
    /// here.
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
        // Looks the style up in the second merged resource dictionary by index, so reordering the
        // app's merged dictionaries changes where "NavTitleLabel" is found.
        label.Style = Application.Current.Resources.MergedDictionaries.ToArray()[1]["NavTitleLabel"] as Style;

        label.VerticalTextAlignment = TextAlignment.Center;
        label.HeightRequest = 56;
        label.VerticalOptions = LayoutOptions.Center;

        label.SetBinding(Label.TextProperty, $"{nameof(SettingsPageViewModel.LoacalizationStrings)}.{nameof(SettingsPageViewModel.LoacalizationStrings.Settings)}");

        NavigationPage.SetTitleView(this, label);
    }

    public SettingsPage()
    {
        InitializeComponent();

        SetTitleView();

        // The view model receives the version text joined with the result of Constans.GetServer().
        BindingContext = new SettingsPageViewModel(MANUAL_URLS, App.Version + Constans.GetServer());

        this.SizeChanged += this.SettingsPage_SizeChanged;

        // Set after the TwoWay IsDarkTheme binding exists, so the stored theme is pushed back into
        // the view model.
        this.darkModeSwitch.IsToggled = AppData.IsDarkTheme;

        // After each language change the navigation bar is shown again.
        WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, async (r, m) =>
        {
            NavigationPage.SetHasNavigationBar(this, true);
        });
    }

    public SettingsPage(string action) : this()
    {
        // Only the exact text "delete_account" starts deletion; the chained constructor has
        // already created the view model.
        if(action == "delete_account")
        {
            (BindingContext as SettingsPageViewModel)?.DeleteAccountCommand.Execute(this);
        }
    }

    /// <summary>
    /// Rows appear in Add order; bare paths bind view-model data, "LoacalizationStrings." paths
    /// bind localized captions.
    /// </summary>
    private void InitializeComponent()
    {
        VerticalStackLayout layout = new VerticalStackLayout { Padding = 20, Spacing = 10 };

        layout.Add(CreateLabel("LoacalizationStrings.Company", true));
        layout.Add(CreateLabel("Company"));

        layout.Add(CreateTappable(RoadTrain_Tapped,
            CreateLabel("LoacalizationStrings.RoadTrain", true),
            CreateLabel("RoadTrain")));

        layout.Add(CreateLabel("LoacalizationStrings.Vin", true));
        layout.Add(CreateLabel("Vin"));
        layout.Add(CreateLabel("CarCarrierNumber"));

        layout.Add(CreateLabel("LoacalizationStrings.Phone", true));
        layout.Add(CreateLabel("Phone"));

        layout.Add(CreateTappable("ChangeLanguage",
            CreateLabel("LoacalizationStrings.Language", true),
            CreateLabel("LoacalizationStrings.LanguageValue")));

        layout.Add(CreateTappable("OpenManualCommand",
            CreateLabel("LoacalizationStrings.Manual", true)));

        layout.Add(CreateTappable("OpenSupportEmailCommand",
            CreateLabel("LoacalizationStrings.Support", true),
            CreateLabel("SupportEmail")));

        this.darkModeSwitch = new Switch();
        this.darkModeSwitch.SetBinding(Switch.IsToggledProperty, new Binding("IsDarkTheme", BindingMode.TwoWay));
        HorizontalStackLayout darkModeRow = new HorizontalStackLayout { Spacing = 8 };
        darkModeRow.Add(CreateLabel("LoacalizationStrings.DarkMode", true));
        darkModeRow.Add(this.darkModeSwitch);
        layout.Add(darkModeRow);

        layout.Add(CreateTappable(LogOut_Tapped,
            CreateLabel("LoacalizationStrings.LogOut", true)));

        layout.Add(CreateTappable("DeleteAccountCommand",
            CreateLabel("LoacalizationStrings.DeleteAccount", true)));

        this.version = CreateLabel("Version");
        layout.Add(CreateTappable("ShowLogsCommand",
            this.version,
            CreateLabel("ConnectStatus")));

        this.Content = new ScrollView { Content = layout };
    }

    private static Label CreateLabel(string path, bool isBold = false)
    {
        Label label = new Label { FontAttributes = isBold ? FontAttributes.Bold : FontAttributes.None };
        label.SetBinding(Label.TextProperty, path);
        return label;
    }

    private static View CreateTappable(string commandPath, params View[] children) =>
        CreateTappable(tap => tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath), children);

    private static View CreateTappable(EventHandler<TappedEventArgs> tapped, params View[] children) =>
        CreateTappable(tap => tap.Tapped += tapped, children);

    /// <summary>
    /// Both overloads end here: setUp either binds a command by path or attaches a Tapped handler,
    /// and the recognizer sits on the whole row, so tapping any child fires it.
    /// </summary>
    private static View CreateTappable(Action<TapGestureRecognizer> setUp, params View[] children)
    {
        HorizontalStackLayout row = new HorizontalStackLayout { Spacing = 8 };
        foreach (View child in children)
        {
            row.Add(child);
        }

        TapGestureRecognizer tap = new TapGestureRecognizer();
        setUp(tap);
        row.GestureRecognizers.Add(tap);
        return row;
    }

    /// <summary>
    /// On each resize the limits reset to 0, then the page width is capped at the widest label in
    /// the content tree, e.g. labels 120 and 300 wide give 300.
    /// </summary>
    private void SettingsPage_SizeChanged(object? sender, EventArgs e)
    {
        double width = 0;
        this.MaximumWidthRequest = 0;
        this.version.MaximumWidthRequest = 0;

        try
        {
            foreach (Element child in this.Content.GetVisualTreeDescendants())
            {
                if (child is Label label)
                {
                    if (width < label.Width)
                    {
                        width = label.Width;
                    }
                }
            }

            this.MaximumWidthRequest = width > 0.0 ? width : 0.0;
        }
        catch
        {
        }
    }

    private async void LogOut_Tapped(object sender, TappedEventArgs e)
    {
        bool result = await Extensions.Provider.GetService<IPopupService>().DisplayYesNOPopup(
            SharedAppResource.Warning,
            SharedAppResource.LogOutWarning,
            SharedAppResource.No,
            SharedAppResource.Yes);

        // Logout runs only when the popup returns true.
        if (!result)
        {
            return;
        }

        await Extensions.Provider.GetService<IAccountService>().Logout();
    }

    private async void RoadTrain_Tapped(object sender, TappedEventArgs e)
    {
        var mainPage = Application.Current.MainPage as MainPage;

        mainPage.IsHide = true;

        await Navigation.PushAsync(new SelectTrailerPage());
    }
}
