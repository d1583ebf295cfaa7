/*
 * Binds the sign-up form to the shared sign-up view model, typed with PopupCountryesPage.
 */
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class SignUpPage : ContentPage
{
    public SignUpPage()
    {
        InitializeComponent();
        BindingContext = new SignUpPageViewModel<PopupCountryesPage>();
    }
}
