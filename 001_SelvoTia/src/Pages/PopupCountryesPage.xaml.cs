/*
 * Code-behind for a country popup: tapping a country broadcasts its flag SVG and phone code
 * through the default weak-reference messenger and closes the popup, while the button closes it
 * without sending anything.
 */
using CommunityToolkit.Mvvm.Messaging;
using Mopups.Services;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models;

namespace SelvoTia.Pages;

public partial class PopupCountryesPage
{
    public PopupCountryesPage()
    {
        InitializeComponent();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await MopupService.Instance.PopAsync();
    }


    private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        var country = e.Item as CountryFlagModel;
        (sender as ListView).SelectedItem = null;
        // The message is sent before the popup is popped, so recipients get the selection first.
        WeakReferenceMessenger.Default.Send(new SelectPhoneCountryMessage(country.FlagSvg, country.PhoneCode));
        await MopupService.Instance.PopAsync();
    }
}
