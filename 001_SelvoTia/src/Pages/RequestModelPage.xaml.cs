/*
 * Page that creates its own view model and pops itself when the model raises PopPage.
 */
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class RequestModelPage : ContentPage
{
    public RequestModelPage()
    {
        InitializeComponent();
        
        // Assigned before the cast below, which reads it back to subscribe.
        BindingContext = new RequestModelPageViewModel();

        (BindingContext as RequestModelPageViewModel).PopPage += async () =>
        {
            await Navigation.PopAsync();
        };
    }
}
