// Stand-in for CommunityToolkit.Maui's Views namespace (package CommunityToolkit.Maui), written for SelvoTia.
namespace CommunityToolkit.Maui.Views;

/// <summary>
/// The app imports this namespace but uses none of the toolkit's views; this empty type only makes
/// the namespace exist.
/// </summary>
internal static class ViewsNamespace
{
}
