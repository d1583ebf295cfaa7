// Stand-in helper for CommunityToolkit.Maui's behaviours (package CommunityToolkit.Maui), written for SelvoTia.
namespace CommunityToolkit.Maui.Extensions;

/// <summary>
/// Behaviours get no BindingContext from MAUI; these make one follow the view it is attached to, so
/// that a XAML <c>{Binding}</c> on a behaviour property reads the view's view model.
/// </summary>
internal static class BehaviorBindingContext
{
    public static void Follow(this Behavior behavior, BindableObject view) =>
        behavior.SetBinding(BindableObject.BindingContextProperty,
            new Binding(nameof(BindableObject.BindingContext), source: view));

    public static void StopFollowing(this Behavior behavior)
    {
        behavior.RemoveBinding(BindableObject.BindingContextProperty);
        behavior.BindingContext = null;
    }
}
