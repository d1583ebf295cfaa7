namespace SelvoTia.Pages;

public partial class CountryListPage : ContentPage
{

	public CountryListPage()
	{
		InitializeComponent();
        // XAML bindings on this page resolve against the object returned here.
        BindingContext = App._countryListVm.GetEmptyObject();
	}
}
