/*
 * Shows a two-button confirmation popup whose click handlers store the choice in Answer, cancel
 * the assigned token source to signal that a choice was made, and then close the popup through the
 * Mopups service.
 */
using Mopups.Pages;
using Mopups.Services;
using System.Threading;

namespace SelvoTia.Composition.Popups;

public partial class YesNoPopup : PopupPage
{
    /// <summary>
    /// Must be assigned before either button is clicked, since both handlers cancel it
    /// unconditionally; Answer is already set by the time it is cancelled.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource { get; set; }

    public bool Answer { get; set; }

    public YesNoPopup(string title, string message, string yes = "Yes", string no = "No")
    {
        InitializeComponent();
        this.title.Text = title;
        this.message.Text = message;
        okButton.Text = yes;
        cancel.Text = no;
    }

    private async void okButton_Clicked(object sender, EventArgs e)
    {
        Answer=true;
        CancellationTokenSource.Cancel();
        await MopupService.Instance.PopAsync();
    }

    private async void cancel_Clicked(object sender, EventArgs e)
    {
        Answer = false;
        CancellationTokenSource.Cancel();
        await MopupService.Instance.PopAsync();
    }
}
