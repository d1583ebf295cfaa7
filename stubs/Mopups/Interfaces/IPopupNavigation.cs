// Stand-in for Mopups' IPopupNavigation (package Mopups), written for SelvoTia.
using Mopups.Events;
using Mopups.Pages;

namespace Mopups.Interfaces;

/// <summary>The popup stack over the current window.</summary>
public interface IPopupNavigation
{
    /// <summary>Raised after a popup was put on top of the stack and has appeared.</summary>
    event EventHandler<PopupNavigationEventArgs> Pushed;

    /// <summary>Raised after the top popup was taken off the stack and has disappeared.</summary>
    event EventHandler<PopupNavigationEventArgs> Popped;

    /// <summary>The open popups, bottom first; the last one is on top.</summary>
    IReadOnlyList<PopupPage> PopupStack { get; }

    Task PushAsync(PopupPage page, bool animate = true);

    /// <summary>Closes the top popup; throws <see cref="InvalidOperationException"/> when none is open.</summary>
    Task PopAsync(bool animate = true);
}
