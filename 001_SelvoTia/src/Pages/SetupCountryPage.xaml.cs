/*
 * Shows a language setup step whose view model gets a language service from Provider, reloads its
 * XAML on each language change message, and on Next sends the current language to the server,
 * records that a language is set, then opens the database loading page.
 */
using CommunityToolkit.Mvvm.Messaging;
using SelvoTia.Resources;
using static SharedMauiLibrary.Extensions;
using SharedMauiLibrary.Helpers;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.Views;
using System;
using Microsoft.Extensions.DependencyInjection;

namespace SelvoTia.Pages;

public partial class SetupCountryPage : ContentPage
{
    public SetupCountryPage()
    {
        InitializeComponent();
        BindingContext = new SetupCountryPageViewModel(Provider.GetService<ILanguageChangeSevice>());
        // The weak messenger does not keep this page alive.
        WeakReferenceMessenger.Default.Register<SharedMauiLibrary.AppLogic.Messages.LanguageChangeMessage>(this, (_, _) => InitializeComponent());
                        
    }

    private async void nextButton_Clicked(object sender, EventArgs e)
    {        
        var serverService = Provider.GetService<IServerService>();
        // If this call throws, IsLanguageSet stays false.
        await serverService.LanguageChange(AppData.CurrentLanguage);
        AppData.IsLanguageSet = true;
        await Navigation.PushAsync(new LoadDataBasePage());
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true swallows the back press.
        return true;
    }
}
