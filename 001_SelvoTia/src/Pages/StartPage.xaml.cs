/*
 * Start screen that colours the status bar by app theme each time it appears, and on tapping start
 * records that the intro was shown, hides the logo and pushes the phone page.
 */
using System;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SharedMauiLibrary.DatabaseModels;
using SharedMauiLibrary.SettingsData;

namespace SelvoTia.Pages;

public partial class StartPage : ContentPage
{
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // A null Application.Current, or any theme but Dark (Light or Unspecified), falls to the
        // default blue.
        Color color = (Application.Current?.UserAppTheme) switch
        {
            AppTheme.Dark => Color.FromArgb("#222222"),
            _ => Color.FromArgb("#0C205C"),
        };
        statusBar.StatusBarColor = color;
        statusBar.StatusBarStyle = StatusBarStyle.LightContent;
    }
    public StartPage()
	{
		InitializeComponent();
	}

    private async void startButton_Clicked(object sender, EventArgs e)
    {
        AppData.IsIntroShowed = true;
        this.logo.IsVisible = false;
        await Navigation.PushAsync(new PhonePage());
    }
}
