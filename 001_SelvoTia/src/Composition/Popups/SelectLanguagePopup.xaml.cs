/*
 * Shows a popup listing languages by their native names. Tapping a language other than the current
 * one stores it, pushes its culture into the resource strings and two localization view models,
 * awaits a server update with its two-letter code, then broadcasts a change message. Any tap, or
 * the button, then closes the popup.
 */
using Mopups.Services;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.Resources.Localization;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Messaging;
using System.Globalization;
using SelvoTia.Resources;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.Enums;


namespace SelvoTia.Composition.Popups;

public partial class SelectLanguagePopup
{
    public SelectLanguagePopup()
    {
        InitializeComponent();
        title.Text = SharedAppResource.ChouseLanguage;
        okButton.Text = SharedAppResource.Cancel;

        // Binding to itself lets the XAML read Languages.
        BindingContext = this;
    }

    /// <summary>
    /// Each read builds a new dictionary, so bound rows arrive as KeyValuePair items, which the tap
    /// handler casts back.
    /// </summary>
    public Dictionary<string, Language> Languages
    {
        get
        {
            return new Dictionary<string, Language>
            {
                { "Čeština", Language.Czech },
                { "Deutsch", Language.German },
                { "English", Language.English },
                { "Español", Language.Spain },
                { "Français", Language.French },
                { "Italiano", Language.Italian },
                { "Lietuvių", Language.Lithuanian },
                { "Polski", Language.Polish },
                { "Português", Language.Portugal },
                { "Română", Language.Romanian },
                { "Slovenščina", Language.Slovenian },
                { "Українська", Language.Ukrainian }
            };
        }
    }

    async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        var item = (KeyValuePair<string, Language>)e.Item;
        (sender as ListView).SelectedItem = null;
        CultureInfo culture;

        if (AppData.CurrentLanguage != item.Value)
        {
            AppData.CurrentLanguage = item.Value;
            var localizationVM = Extensions.Provider.GetService<LoacalizationStringsViewModel>();
            var loginStrings = Extensions.Provider.GetService<SignUpLocalizationViewModel>();

            // The chained assignment copies AppData.CurrentInfo, read after CurrentLanguage is
            // updated, into SharedAppResource and both view models.
            loginStrings.CultureInfo = localizationVM.CultureInfo = SharedAppResource.Culture = AppData.CurrentInfo;
            culture = AppResource.Culture = localizationVM.CultureInfo;

            var serverService = Extensions.Provider.GetService<IServerService>();
            // Awaited first, so message receivers run after the server call completes.
            await serverService.UpdateCounrierNameFromServer(culture.TwoLetterISOLanguageName);

            // The send is queued on the main page's dispatcher.
            Application.Current.MainPage.Dispatcher.Dispatch(() =>
            {
                WeakReferenceMessenger.Default.Send(new LanguageChangeMessage
                {
                    LanguageCode = culture.TwoLetterISOLanguageName,
                    Language = item.Value
                });
            });
        }

        // In an async void handler an escaping exception cannot reach a caller, so pop failures
        // are logged instead.
        try
        {
            await MopupService.Instance.PopAsync();
        }
        catch (Exception ex)
        {
            Extensions.LogService.Log(new Log("SelectLanguagePopup", ex.Message + " " + ex.StackTrace, LogType.Common));
        }
    }

    async void Button_Clicked(object sender, EventArgs e)
    {
        // Closes without changing the language.
        await MopupService.Instance.PopAsync();
    }
}
