/*
 * Takes the page's view model when the binding context changes and subscribes to its ClearCode
 * event, which empties the code entry box on the page.
 */
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class CodePage : ContentPage
{
    private CodePageViewModel _vm;

    public CodePage()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        _vm = BindingContext as CodePageViewModel;
        _vm.ClearCode += _vm_ClearCode;
        base.OnBindingContextChanged();
    }

    private void _vm_ClearCode()
    {
        codeEntry.Text = "";
    }
}
