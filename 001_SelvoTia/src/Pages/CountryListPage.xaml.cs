using SelvoTia.Popups;
using Microsoft.Maui.Devices;
using Mopups.Services;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.ViewModels;
using Microsoft.Maui;

namespace SelvoTia.Pages;

public partial class CountryListPage : ContentPage
{
    /// <summary>
    /// Null only when the page is built by the country-array constructor; OnDisappearing checks it
    /// before pushing limits back.
    /// </summary>
    private readonly MapViewModel? _mapViewModel;

    private readonly CountryListPageViewModel _vm;

    public CountryListPage(MapViewModel mapViewModel)
    {
        try
        {
            InitializeComponent();
            _mapViewModel = mapViewModel;
            BindingContext = _vm = new CountryListPageViewModel(mapViewModel);
        }
        catch (Exception ex)
        {
            DisplayAlert("Error", ex.Message, "Ok");
        }

        NavigationPage.SetBackButtonTitle(this, "Tesy");
    }

    /// <summary>
    /// Closing the page resets the map's list state and sends the edited limits back through
    /// ChangeParametres.
    /// </summary>
    protected override void OnDisappearing()
    {
        if (_mapViewModel != null)
        {
            _mapViewModel.CurrentListState = CountriesListState.Default;
            _mapViewModel.ChangeParametres(_vm.MaxLength, _vm.MaxHeigth, _vm.MaxOverHang, _vm.MaxTrailerAxleLoad,
                _vm.MaxTruckFrontAxleLoad, _vm.MaxTruckRearAxleLoad);
        }

        base.OnDisappearing();
    }

    /// <summary>
    /// Standalone entry without a map: edited limits are not sent anywhere on close.
    /// </summary>
    public CountryListPage(CountryLoadingModel[] countries, int maxWidth, int maxHeight, int maxOverhang)
    {
        InitializeComponent();
        // The view model takes height before width, the reverse of this constructor's parameter
        // order.
        BindingContext = new CountryListPageViewModel(countries, maxHeight, maxWidth, maxOverhang);
        ((MainPage)Application.Current.MainPage).IsHide = true;
    }

    /// <summary>
    /// Keeps the caret at the end of the text after every change.
    /// </summary>
    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        (sender as Entry).CursorPosition = (sender as Entry).Text.Length;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        await MopupService.Instance.PushAsync(new DimentionInfoPage(), true);
    }
}
