using SelvoTia.Composition;
using Microsoft.Maui.Controls.Internals;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
namespace SelvoTia.Pages;

public partial class CountryListPage : ContentPage
{ 
		/// <summary>
		/// Builds one list row for a DataTemplate; the bindings carry no Source, so each resolves
		/// against the BindingContext the list assigns, expected to be a CountryListViewModel.
		/// </summary>
		private FullCountryView LoadDataTemplate()
		{
			var fullCountryView = new FullCountryView();
			// Gives each row its own name scope, so names registered inside one row cannot clash
			// with another row's.
			NameScope.SetNameScope(fullCountryView, new NameScope());
			// Property names come from nameof, so renaming a view-model member updates these
			// paths.
			fullCountryView.SetBinding(FullCountryView.NameProperty, new Binding(nameof(CountryListViewModel.Name)));
			fullCountryView.SetBinding(FullCountryView.FrontOverhangProperty, new Binding(nameof(CountryListViewModel.Overhand)));
			fullCountryView.SetBinding(FullCountryView.LendthProperty, new Binding(nameof(CountryListViewModel.Lenght)));
			fullCountryView.SetBinding(FullCountryView.MaxTrailerAxleLoadProperty, new Binding(nameof(CountryListViewModel.MaxTrailerAxleLoad)));
			fullCountryView.SetBinding(FullCountryView.MaxTruckFrontAxleLoadProperty, new Binding(nameof(CountryListViewModel.MaxTruckFrontAxleLoad)));
			fullCountryView.SetBinding(FullCountryView.MaxTruckRearAxleLoadProperty, new Binding(nameof(CountryListViewModel.MaxTruckRearAxleLoad)));
			fullCountryView.SetBinding(FullCountryView.TrailerHeightProperty, new Binding(nameof(CountryListViewModel.Height)));
			fullCountryView.SetBinding(FullCountryView.IsExternProperty, new Binding(nameof(CountryListViewModel.IsExtern)));
			return fullCountryView;
		}
}
