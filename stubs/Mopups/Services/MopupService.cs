// Stand-in for Mopups' MopupService (package Mopups), written for SelvoTia.
using Mopups.Interfaces;

namespace Mopups.Services;

public static class MopupService
{
    static readonly Lazy<IPopupNavigation> instance = new(() => new PopupNavigation());

    /// <summary>The one popup stack of the process.</summary>
    public static IPopupNavigation Instance => instance.Value;
}
