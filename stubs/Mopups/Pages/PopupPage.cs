// Stand-in for Mopups' PopupPage (package Mopups), written for SelvoTia.
namespace Mopups.Pages;

/// <summary>
/// A page shown above the current window's page by <see cref="Mopups.Services.MopupService"/>.
/// Without a platform nothing is drawn; a host reads <see cref="Mopups.Interfaces.IPopupNavigation.PopupStack"/>
/// to show the top popup, and pops it on a background tap when <see cref="CloseWhenBackgroundIsClicked"/> is set.
/// </summary>
public class PopupPage : ContentPage
{
    public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
        BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

    /// <summary>Whether a tap outside the popup's content closes it (true by default).</summary>
    public bool CloseWhenBackgroundIsClicked
    {
        get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
        set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
    }
}
