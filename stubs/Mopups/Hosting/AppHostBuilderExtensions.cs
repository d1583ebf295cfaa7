// Stand-in for Mopups' host set-up (package Mopups), written for SelvoTia.
using Mopups.Interfaces;
using Mopups.Services;

namespace Mopups.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>Makes the popup stack available from DI as <see cref="IPopupNavigation"/>.</summary>
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder)
    {
        builder.Services.AddSingleton(MopupService.Instance);
        return builder;
    }
}
