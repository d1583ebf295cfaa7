/*
 * Sets up the phone-entry page by building a view model with a preset flag and dialing code,
 * binding it, and pushing a sign-up page when the model raises its sign-up event. The constructor
 * also initializes the notification service and relabels the verification text whenever a
 * language-change message arrives.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.Constants;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.Interfaces;

namespace SelvoTia.Pages;

public partial class PhonePage : ContentPage
{
    private PhonePageViewModel<CodePage,PopupCountryesPage> _vm;

    public PhonePage()
    {
        InitializeComponent();

        version.Text = App.Version + Constans.GetServer();
        _vm = new PhonePageViewModel<CodePage,PopupCountryesPage> (Navigation)
        {
            DefaultFlag = PhoneCountries.LITHUANIAN_FLAG,
            DefaultPhoneCode = "+370",
            Key = "ixlaren"
        };

        BindingContext = _vm;

        _vm.OpenSignUp += async () =>
        {
            await Navigation.PushAsync(new SignUpPage());
        };

        Extensions.Provider.GetService<INotificationService>().Initalize();

        WeakReferenceMessenger.Default.Register<LanguageChangeMessage>(this, (r, m) =>
        {
            // The label update is dispatched so that it runs on the UI thread, since the handler
            // runs on whichever thread sent the message.
            Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
            {
                verificationLabel.Text = SelvoTia.Resources.AppResource.Verification;
            });
        });
    }

    /// <summary>
    /// Moves the caret to the end after every edit, so typing always continues after the last
    /// character.
    /// </summary>
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        (sender as Entry).CursorPosition = (sender as Entry).Text.Length;
    }
}
