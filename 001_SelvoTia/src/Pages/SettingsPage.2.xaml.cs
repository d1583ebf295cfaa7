namespace SelvoTia.Pages
{
    using SelvoTia.Helpers;
    using System.Diagnostics;
    using SelvoTia.Popups;
    using SharedMauiLibrary.AppLogic.Enums;
    using SharedMauiLibrary.AppLogic.Extensions;
    using SharedMauiLibrary.ViewModels;
    using Microsoft.Maui.Platform;
    using Mopups.Services;
    using CommunityToolkit.Mvvm.Input;
    using SharedMauiLibrary.Helpers;
    using SharedMauiLibrary.AppLogic.ExtensionMethods;
#if ANDROID
    using Android.Content;
#endif

    public partial class SettingsPage : ContentPage
    {
        private Switch checker;
        private Label version;

        public SettingsPage()
        {
            InitializeComponent();

            this.BindingContext = new SettingsPageViewModel(Config, Logger, FirebaseCrashlytics, AppLogger);

            this.SizeChanged += this.SettingsPage_SizeChanged;

            this.SetLanguageUrl();

            this.checker.IsToggled = Session.IsDarkTheme;
        }

        public SettingsPage(string action) : this()
        {
            if(action == "delete_account")
            {
                (BindingContext as SettingsPageViewModel)?.DeleteAccountCommand.Execute(this);
            }
        }

        private void InitializeComponent()
        {
            VerticalStackLayout layout = new VerticalStackLayout { Padding = 20, Spacing = 10 };

            layout.Add(CreateLabel("LoacalizationStrings.Company", true));
            layout.Add(CreateLabel("Company"));

            layout.Add(CreateLabel("LoacalizationStrings.RoadTrain", true));
            layout.Add(CreateLabel("RoadTrain"));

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

            this.checker = new Switch();
            this.checker.SetBinding(Switch.IsToggledProperty, new Binding("IsDarkTheme", BindingMode.TwoWay));
            HorizontalStackLayout darkModeRow = new HorizontalStackLayout { Spacing = 8 };
            darkModeRow.Add(CreateLabel("LoacalizationStrings.DarkMode", true));
            darkModeRow.Add(this.checker);
            layout.Add(darkModeRow);

            Button logOut = new Button();
            logOut.SetBinding(Button.TextProperty, "LoacalizationStrings.LogOut");
            layout.Add(logOut);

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

        private static View CreateTappable(string commandPath, params View[] children)
        {
            HorizontalStackLayout row = new HorizontalStackLayout { Spacing = 8 };
            foreach (View child in children)
            {
                row.Add(child);
            }

            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            row.GestureRecognizers.Add(tap);
            return row;
        }

        private void SettingsPage_SizeChanged(object? sender, EventArgs e)
        {
            double width = 0;
            this.MaximumWidthRequest = 0;
            this.version.MaximumWidthRequest = 0;

            try
            {
                foreach (Element child in this.Content.GetVisualTreeDescendants())
                {
                    if (child is Label)
                    {
                        Label label = (Label)child;
                        if (width < label.Width)
                        {
                            width = label.Width;
                        }
                    }
                }

                this.MaximumWidthRequest = width > 0.0 ? (double)width : 0.0;
            }
            catch
            {
            }
        }

        private static Dictionary<Language, string> MANUAL_URLS = new Dictionary<Language, string>()
        {            {Language.EN, "https://manuals.example/wiki/external/en" },
            {Language.LV, "https://manuals.example/wiki/external/lv" },
            {Language.LT, "https://manuals.example/wiki/external/lt" },
            {Language.EE, "https://manuals.example/wiki/external/ee" },
            {Language.RU, "https://manuals.example/wiki/external/ru" } };
    }
}
