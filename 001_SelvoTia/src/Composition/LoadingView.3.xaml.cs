using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;


namespace SelvoTia.Composition;
using SharedMauiLibrary.ViewModels;


public partial class LoadingView : ContentView
{
    /// <summary>
    /// Binding paths come from nameof on ILoadingViewModel, so renaming a property there fails the
    /// build here instead of leaving a silent broken binding at run time. Each Binding is static
    /// and shared by every LoadingView instance, so none of them should be mutated after creation.
    /// </summary>
    private static readonly BindingBase CarCountBinding = new Binding(nameof(ILoadingViewModel.CarCount));
    private static readonly BindingBase CarsLabelBinding = new Binding(nameof(ILoadingViewModel.CarsLabel));
    private static readonly BindingBase OpenCountriesBinding = new Binding(nameof(ILoadingViewModel.OpenCountries));
    private static readonly BindingBase CountryLabelWidthBinding = new Binding(nameof(ILoadingViewModel.CountryLabelWidth));
    /// <summary>
    /// Countryes, IsFavoriteButton, Vehicles and SendToDriverDateTime are the only TwoWay bindings;
    /// the rest use the target property's default mode, so changes made in the view reach the view
    /// model only for these four.
    /// </summary>
    private static readonly BindingBase CountryesBinding = new Binding(nameof(ILoadingViewModel.Countryes), BindingMode.TwoWay);
    private static readonly BindingBase DimentionsBinding = new Binding(nameof(ILoadingViewModel.Dimentions));
    private static readonly BindingBase TrailerNameBinding = new Binding(nameof(ILoadingViewModel.TrailerName));
    private static readonly BindingBase AddToFavoriteBinding = new Binding(nameof(ILoadingViewModel.AddToFavorite));
    private static readonly BindingBase IsFavoriteButtonBinding = new Binding(nameof(ILoadingViewModel.IsFavoriteButton), BindingMode.TwoWay);
    private static readonly BindingBase VehiclesBinding = new Binding(nameof(ILoadingViewModel.Vehicles), BindingMode.TwoWay);
    /// <summary>
    /// OpenSheme, AddToFavorite and CreateFeedback are bound by name like the values.
    /// </summary>
    private static readonly BindingBase OpenShemeBinding = new Binding(nameof(ILoadingViewModel.OpenSheme));
    private static readonly BindingBase IsButtonEnableBinding = new Binding(nameof(ILoadingViewModel.IsButtonEnable));
    private static readonly BindingBase LoadingMessageBinding = new Binding(nameof(ILoadingViewModel.LoadingMessage));
    private static readonly BindingBase CreateFeedbackBinding = new Binding(nameof(ILoadingViewModel.CreateFeedback));
    private static readonly BindingBase CanSendFeedbackBinding = new Binding(nameof(ILoadingViewModel.CanSendFeedback));
    private static readonly BindingBase NewLabelBinding = new Binding(nameof(ILoadingViewModel.NewLabel));
    private static readonly BindingBase IsNewFromAdminBinding = new Binding(nameof(ILoadingViewModel.IsNewFromAdmin));
    private static readonly BindingBase IsFavoriteBinding = new Binding(nameof(ILoadingViewModel.IsFavorite));
    private static readonly BindingBase SendToDriverDateTimeBinding = new Binding(nameof(ILoadingViewModel.SendToDriverDateTime), BindingMode.TwoWay);
    /// <summary>
    /// Heigth, Sheme, Dimentions and Countryes are spelled as in ILoadingViewModel and must stay
    /// that way.
    /// </summary>
    private static readonly BindingBase IsNewHeigthBinding = new Binding(nameof(ILoadingViewModel.IsNewHeigth));
    private static readonly BindingBase NewHeigthStringBinding = new Binding(nameof(ILoadingViewModel.NewHeigthString));
}
