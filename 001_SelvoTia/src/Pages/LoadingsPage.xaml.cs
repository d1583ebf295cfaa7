/*
 * Code-behind for a page that lists loadings and binds to a view model built in the constructor,
 * with each list item drawn as a LoadingView. Each time the page appears it unhides the main page
 * and, if an admin-push flag in the app data is set, switches once to the archive tab before
 * refreshing the tabs. Size changes pass the width to the view model. Swipes dismiss the
 * notification, and a button opens a map page through the navigation service.
 */
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary;
using SelvoTia;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels;
using static SharedMauiLibrary.Extensions;
using SelvoTia.Composition;
using Microsoft.Maui.Controls.Shapes;
using SettingsData = SharedMauiLibrary.SettingsData;

namespace SelvoTia.Pages;

public partial class LoadingsPage : ContentPage
{
    /// <summary>
    /// Set in the constructor; it stays null if construction throws before the assignment.
    /// </summary>
    readonly LoadingsPageViewModel _vm;

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);

        // A failed status bar update is swallowed so that navigation still completes.
        try {
            App.UpdateStatusBarColor();
        }
        catch { }

    }

    protected override void OnAppearing()
    {
        (Application.Current.MainPage as MainPage).IsHide = false;

        if (SettingsData.AppData.IsAdminLoadingPush)
        {
            // The flag is cleared first, so the archive tab is forced only on the first appearance
            // after the flag is set.
            SettingsData.AppData.IsAdminLoadingPush = false;
            _vm.CurrentTab = CurrentLoadingTab.LoadingsArchive;
        }

        // Runs after the tab choice so the refreshed tabs reflect any switch to the archive.
        _vm.UpdateTabs();
        _vm.IsTrailerVisible = true;

        base.OnAppearing();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        _vm.Width = width;

        base.OnSizeAllocated(width, height);
    }

    public LoadingsPage()
    {
        try
        {
            InitializeComponent();

            // The notification control comes from XAML, so this must run after
            // InitializeComponent.
            BindingContext = _vm = new LoadingsPageViewModel(new LoadingConverter()) {
                    Notification = notification
            };
            BindableLayout.SetItemTemplate(loadingsList, CreateLoadingTemplate());
        }
        catch (Exception ex)
        {
            DisplayAlert("Error", ex.Message, "Ok");
        }
    }

    private static DataTemplate CreateLoadingTemplate()
    {
        return new DataTemplate(() => new LoadingView());
    }

    private void SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
        _vm.IsNotification = false;
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        try
        {
            var nav = Provider.GetService<INavigationService>();
            // Any failure here, including a missing service, is caught and shown as an alert.
            await nav.Navigation.PushAsync(new MapPage());
        }
        catch (Exception ex)
        {
            await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Ok");
        }
    }

    private void notification_SwipeEnded(object sender, SwipeEndedEventArgs e)
    {
        // Closes the control and clears the view model flag so that the bound state matches what
        // is shown.
        notification.Close(true);
        _vm.IsNotification = false;
    }
}
