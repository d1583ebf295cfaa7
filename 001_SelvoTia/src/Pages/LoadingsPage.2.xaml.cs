using SelvoTia.Composition;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoTia.Pages;

public partial class LoadingsPage : ContentPage
{
    private static DataTemplate CreateLoadingTemplate()
    {
        // Each CreateContent call builds a fresh LoadingView, so no instance is shared.
        return new DataTemplate(() => new LoadingView());
    }
}
