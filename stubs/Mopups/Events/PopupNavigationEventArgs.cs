// Stand-in for Mopups' navigation event data (package Mopups), written for SelvoTia.
using Mopups.Pages;

namespace Mopups.Events;

/// <summary>The popup that was pushed or popped.</summary>
public sealed class PopupNavigationEventArgs : EventArgs
{
    public PopupNavigationEventArgs(PopupPage page, bool isAnimated)
    {
        Page = page;
        IsAnimated = isAnimated;
    }

    public PopupPage Page { get; }

    public bool IsAnimated { get; }
}
