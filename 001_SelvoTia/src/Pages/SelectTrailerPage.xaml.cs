/*
 * Lets the user pick a trailer from a list: taps go to the view model's select command, and when
 * it raises TrailerSelected the page broadcasts a ChangeTrailerMessage and pops itself.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class SelectTrailerPage
{
    readonly SelectTrailerPageViewModel _vm;
    public SelectTrailerPage()
    {
        InitializeComponent();
        BindingContext = _vm = new SelectTrailerPageViewModel();

        _vm.TrailerSelected += async () =>
        {
            // The message goes out before the page is popped.
            WeakReferenceMessenger.Default.Send(new ChangeTrailerMessage());
            await Navigation.PopAsync();
        };
    }
    
    /// <summary>
    /// Clears the row's selection highlight, then passes the tapped item to the view model's
    /// command.
    /// </summary>
    private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        (sender as ListView).SelectedItem = null;

        _vm.SelectTrailerCommand.Execute(e.Item);
    }
}
