using SharedMauiLibrary.Services;
using SharedMauiLibrary.ViewModels;

namespace SelvoTia.Pages;

public partial class CountryListPage : ContentPage
{
	/// <summary>
	/// Read-only state is copied into the grid and each column once, here; a later change to
	/// IsReadOnly on the view model is not picked up by these controls.
	/// </summary>
	public CountryListPage()
	{
		InitializeComponent();
		this.BindingContext = new CountryListPageViewModel();

		// The pattern test always matches, since the binding context was just set.
		if (this.BindingContext is CountryListPageViewModel viewModel)
		{
			this.countryDataGrid.IsReadOnly = viewModel.IsReadOnly;
			this.countryDataGrid.ItemsSource = viewModel.Countries;

			this.lengthMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			// Each column gets its own binding context, so its bindings resolve against that limit
			// object rather than the page view model.
			this.lengthMaxColumn.BindingContext = viewModel.MaxLength;

			this.heigthMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			this.heigthMaxColumn.BindingContext = viewModel.MaxHeigth;

			this.overhangMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			this.overhangMaxColumn.BindingContext = viewModel.MaxOverHang;

			this.truckFrontAxleMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			this.truckFrontAxleMaxColumn.BindingContext = viewModel.MaxTruckFrontAxleLoad;

			this.truckRearAxleMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			this.truckRearAxleMaxColumn.BindingContext = viewModel.MaxTruckRearAxleLoad;

			this.trailerAxleMaxColumn.IsReadOnly = viewModel.IsReadOnly;
			this.trailerAxleMaxColumn.BindingContext = viewModel.MaxTrailerAxleLoad;
		}
	}
}
