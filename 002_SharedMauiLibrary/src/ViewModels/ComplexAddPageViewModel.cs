using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The cars of a new loading. The route and limits come from the map, the trailer from the
    /// driver's account; Continue stores the loading, sends it and returns to Home.
    /// </summary>
    public partial class ComplexAddPageViewModel : ObservableObject
    {
        /// <summary>
        /// How many different models one loading may hold.
        /// </summary>
        public const int MAX_MODEL_COUNT = 5;

        /// <summary>
        /// The largest quantity offered in the quantity list.
        /// </summary>
        private const int MAX_CAR_COUNT = 10;

        private readonly NewLoadingDto _info;
        private readonly IPopupService _popupService = Extensions.Provider.GetService<IPopupService>();
        private readonly IAccountService _accountService = Extensions.Provider.GetService<IAccountService>();
        private readonly ILoadingService _loadingService = Extensions.Provider.GetService<ILoadingService>();
        private readonly IServerService _serverService = Extensions.Provider.GetService<IServerService>();
        private readonly INavigationService _navigationService = Extensions.Provider.GetService<INavigationService>();
        private int _trailerId;

        [ObservableProperty]
        private string trailerName = SharedAppResource.RoadTrain;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCanAddCar))]
        private ModificationModel selectedVehicle;

        /// <summary>
        /// Null until a quantity is picked, so the page shows the "Quantity" placeholder.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCanAddCar))]
        private int? selectedCarCount;

        public ObservableCollection<Vehicle> Vehicles { get; } = [];

        /// <summary>
        /// A model and a quantity are picked, and the model is already listed or there is room for
        /// one more.
        /// </summary>
        public bool IsCanAddCar => SelectedVehicle != null && SelectedCarCount != null
            && (Vehicles.Count < MAX_MODEL_COUNT || FindVehicle(SelectedVehicle) != null);

        public bool CanLoad => Vehicles.Count > 0;

        public ComplexAddPageViewModel(NewLoadingDto info)
        {
            _info = info;
            Vehicles.CollectionChanged += (s, e) =>
            {
                OnPropertyChanged(nameof(IsCanAddCar));
                OnPropertyChanged(nameof(CanLoad));
            };
            WeakReferenceMessenger.Default.Register<ComplexAddPageViewModel, SelectCarMessage>(this, (vm, m) => vm.SelectedVehicle = m.Modification);
            WeakReferenceMessenger.Default.Register<ComplexAddPageViewModel, ChangeTrailerMessage>(this, (vm, m) => vm.LoadTrailer());
            LoadTrailer();
        }

        /// <summary>
        /// The driver's current trailer; without one the loading goes as a road train.
        /// </summary>
        private async Task LoadTrailer()
        {
            var driver = await _accountService.GetDriver();
            _trailerId = driver?.TrailerId ?? 0;
            TrailerName = string.IsNullOrEmpty(driver?.TrailerName) ? SharedAppResource.RoadTrain : driver.TrailerName;
        }

        private Vehicle FindVehicle(ModificationModel modification) => Vehicles.FirstOrDefault(v => v.Modification.Id == modification.Id);

        [RelayCommand]
        private Task OpenCountPopup() => _popupService.DisplayListPopup(this, SharedAppResource.Quantity,
            Enumerable.Range(1, MAX_CAR_COUNT).Select(i => i.ToString()).ToArray(), SharedAppResource.Cancel);

        /// <summary>
        /// Adds the picked model, or adds the quantity to its row when it is already listed, then
        /// clears the pickers for the next car.
        /// </summary>
        [RelayCommand]
        private void AddNewCar()
        {
            if (!IsCanAddCar)
                return;
            var vehicle = FindVehicle(SelectedVehicle);
            if (vehicle == null)
                Vehicles.Add(new Vehicle { Modification = SelectedVehicle, Count = SelectedCarCount.Value });
            else
                vehicle.Count += SelectedCarCount.Value;
            SelectedVehicle = null;
            SelectedCarCount = null;
        }

        /// <summary>
        /// A row keeps at least one car; the swipe removes it.
        /// </summary>
        [RelayCommand]
        private void DecrementCount(Vehicle vehicle)
        {
            if (vehicle.Count > 1)
                vehicle.Count--;
        }

        [RelayCommand]
        private void IncrementCount(Vehicle vehicle) => vehicle.Count++;

        [RelayCommand]
        private async Task CreateLoading()
        {
            _info.TrailerId = _trailerId;
            _info.TrailerName = TrailerName;
            _info.Vehicles = Vehicles.Select(v => v.ToModel()).ToList();
            _loadingService.CreateLoading(_info);
            await _serverService.SendNewLoading();
            await _navigationService.PopToRoot();
        }
    }
}
