/*
 * Shows a Mopups popup with caller-supplied title, message and button text, and closes it when the
 * button is tapped.
 */
using Mopups.Pages;
using Mopups.Services;

namespace SelvoTia.Composition.Popups;

public partial class MessagePopup : PopupPage
{
    public MessagePopup(string title, string message, string ok = "Ok")
    {
        InitializeComponent();
        this.title.Text = title;
        this.message.Text = message;
        okButton.Text = ok;
    }

    private async void okButton_Clicked(object sender, EventArgs e)
    {
        // Pops whichever popup is topmost on the Mopups stack, not necessarily this instance.
        await MopupService.Instance.PopAsync();
    }
}
