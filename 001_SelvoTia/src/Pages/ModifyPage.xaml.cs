using CommunityToolkit.Maui.Views;
using SelvoTia.Views;
using Mopups.Services;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
using Vehicle = SharedMauiLibrary.ViewModels.ElemantViewModels.Vehicle;

namespace SelvoTia.Pages;

public partial class ModifyPage : ContentPage
{
    private readonly ModifyPageViewModel _vm;
    public ModifyPage(ModifyPageViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = _vm = viewModel;
        (Application.Current.MainPage as MainPage).IsHide = true;
    }

    private async void ImageButton_Clicked(object sender, EventArgs e)
    {
        await MopupService.Instance.PushAsync(new DimentionInfoPage());
    }


    private void Entry_TextChanged(object sender, TextChangedEventArgs e)
    {
        (sender as Entry).CursorPosition = (sender as Entry).Text?.Length ?? 0;
    }

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
    {
        // Only a total lack of network blocks adding; limited or local access passes this check.
        if(Connectivity.NetworkAccess == NetworkAccess.None){
            await DisplayAlert(
                            SharedMauiLibrary.Resources.Localization.SharedAppResource.Warning,
                            SharedMauiLibrary.Resources.Localization.SharedAppResource.NoInternet,
                            SharedMauiLibrary.Resources.Localization.SharedAppResource.Ok);
            return;
        }

        // The cap is shared with the add page: a new model can only be added while the list holds
        // fewer than MAX_MODEL_COUNT entries, so at the limit the warning shows instead of
        // navigation.
        if (_vm.Vehicles.Count < ComplexAddPageViewModel.MAX_MODEL_COUNT)
            await Navigation.PushAsync(new SelectModificationPage());
        else
        {
            await DisplayAlert(
            SharedMauiLibrary.Resources.Localization.SharedAppResource.Warning,
            SharedMauiLibrary.Resources.Localization.SharedAppResource.MaxDifferentCarWarning,
            SharedMauiLibrary.Resources.Localization.SharedAppResource.Ok);
        }

    }

    private void SwipeItem_Clicked(object sender, EventArgs e)
    {
        // The swipe item's CommandParameter carries the bound Vehicle, which is removed from the
        // view model's collection.
        Vehicle vehicle = ((sender as SwipeItem).CommandParameter as Vehicle);
        _vm.Vehicles.Remove(vehicle);
    }
}
