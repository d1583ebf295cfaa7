/*
 * Code-behind for a page that shows per-country limits in a data grid. Each constructor builds a
 * CountryListPageViewModel, makes it the page's BindingContext and calls LoadGrid, which points
 * the grid's rows and each maximum column at values from that view model. When the page is built
 * from a MapViewModel, it keeps that object, and OnDisappearing resets its list state and writes
 * the edited maximums back to it. Each grid row is created by LoadDataTemplate as a
 * FullCountryView bound to the row item.
 */
using SelvoTia.Composition;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Devices;
using Mopups.Services;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
using Microsoft.Maui;

namespace SelvoTia.Pages;

public partial class CountryListPage : ContentPage
{
    /// <summary>
    /// Stays null unless the MapViewModel constructor ran; OnDisappearing treats null as nothing to
    /// write back.
    /// </summary>
    private readonly MapViewModel? _mapViewModel;

    private readonly CountryListPageViewModel _vm;

    public CountryListPage()
    {
        InitializeComponent();
        // XAML bindings on this page resolve against the object set here.
        BindingContext = _vm = new CountryListPageViewModel();
        LoadGrid(_vm);
    }

    public CountryListPage(MapViewModel mapViewModel)
    {
        // Any exception during setup is shown to the user in an alert instead of leaving the
        // constructor.
        try
        {
            InitializeComponent();
            _mapViewModel = mapViewModel;
            BindingContext = _vm = new CountryListPageViewModel(mapViewModel);
            LoadGrid(_vm);
        }
        catch (Exception ex)
        {
            DisplayAlert("Error", ex.Message, "Ok");
        }

        // Runs whether or not the setup above threw.
        NavigationPage.SetBackButtonTitle(this, "Tesy");
    }

    protected override void OnDisappearing()
    {
        if (_mapViewModel != null)
        {
            _mapViewModel.CurrentListState = CountriesListState.Default;
            // Copies the page's current maximums into the map view model in the order length,
            // height, overhang, trailer axle, truck front axle, truck rear axle.
            _mapViewModel.ChangeParametres(_vm.MaxLength, _vm.MaxHeigth, _vm.MaxOverHang, _vm.MaxTrailerAxleLoad,
                _vm.MaxTruckFrontAxleLoad, _vm.MaxTruckRearAxleLoad);
        }

        base.OnDisappearing();
    }

    public CountryListPage(CountryLoadingModel[] countries, int maxWidth, int maxHeight, int maxOverhang)
    {
        InitializeComponent();
        BindingContext = _vm = new CountryListPageViewModel(countries, maxHeight, maxWidth, maxOverhang);
        LoadGrid(_vm);
        ((MainPage)Application.Current.MainPage).IsHide = true;
    }

    private void LoadGrid(CountryListPageViewModel viewModel)
    {
        // The factory runs once for each row the grid creates, so every row gets its own view and
        // bindings.
        this.countryDataGrid.RowTemplate = new DataTemplate(LoadDataTemplate);
        this.countryDataGrid.IsReadOnly = viewModel.IsReadOnly;
        this.countryDataGrid.ItemsSource = viewModel.Countries;

        this.lengthMaxColumn.IsReadOnly = viewModel.IsReadOnly;
        // Each column gets the value itself as its context, so bindings inside the column resolve
        // against that value rather than the page view model.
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

    private FullCountryView LoadDataTemplate()
    {
        var fullCountryView = new FullCountryView();
        // A separate name scope keeps names registered inside one row from clashing with the page
        // or with other rows.
        NameScope.SetNameScope(fullCountryView, new NameScope());
        // These bindings have no explicit source, so they resolve against each row's item, which
        // must expose these property names.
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

    /// <summary>
    /// Moves the cursor to the end of the text after every change.
    /// </summary>
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        (sender as Entry).CursorPosition = (sender as Entry).Text.Length;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        // Opens the dimension info page as an animated popup above the current page.
        await MopupService.Instance.PushAsync(new DimentionInfoPage(), true);
    }
}
