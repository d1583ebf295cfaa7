// Stand-in for CommunityToolkit.Maui's host set-up (package CommunityToolkit.Maui), written for SelvoTia.
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>
    /// Nothing needs registering here; calling it also loads this assembly, so XAML that names the
    /// toolkit's xmlns finds it.
    /// </summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
