// Stand-in for CommunityToolkit.Maui's StatusBarStyle (package CommunityToolkit.Maui), written for SelvoTia.
namespace CommunityToolkit.Maui.Core;

/// <summary>The colour of the status bar's icons and text.</summary>
public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent,
}
