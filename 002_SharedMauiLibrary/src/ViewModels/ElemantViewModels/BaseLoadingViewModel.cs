using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels.ElemantViewModels
{
    /// <summary>
    /// One loading card of Home, read from the loading the service holds. The app opens the
    /// pages of its commands, on its own navigation.
    /// </summary>
    public abstract partial class BaseLoadingViewModel : ObservableObject, ILoadingViewModel
    {
        /// <summary>
        /// Height of one vehicle row of the card and of the card without rows.
        /// </summary>
        private const int VEHICLE_ROW_HEIGHT = 20;
        private const int CARD_HEIGHT = 150;

        private readonly ILoadingService _loadingService;
        private readonly LoadingDto _loading;
        private string[] _schemes;

        protected BaseLoadingViewModel(ILoadingService loadingService, LoadingDto loadingDto)
        {
            _loadingService = loadingService;
            _loading = loadingDto;

            Id = loadingDto.Id;
            // The app calls the loading's long side its width, as the map's (w, h, o) and CountryListPage do.
            MaxWidth = loadingDto.MaxLength;
            MaxHeight = loadingDto.MaxHeight;
            MaxOverhang = loadingDto.MaxOverhang;
            Countryes = string.Join(", ", loadingDto.Countries.Select(c => c.Name));
            Vehicles = loadingDto.Vehicles;
            LoadingStatus = loadingDto.Status;
            _svgs = loadingDto.Svgs;
            SendToDriverDateTime = loadingDto.SendToDriverDateTime;
            DateOfAdd = loadingDto.DateOfAdd;
            IsFavoriteButton = true;
            isFavorite = loadingService.IsLoadingFavorite(loadingDto.Id);

            AddToFavorite = new AsyncRelayCommand(ToggleFavorite);
            OpenCountries = new AsyncRelayCommand(() => OpenCountriesPage(_loading.Countries, MaxWidth, MaxHeight, MaxOverhang));
            OpenSheme = new AsyncRelayCommand(() => OpenShowShemePage(_schemes, TrailerName));
            Modify = new AsyncRelayCommand(() => OpenModifyPage(new ModifyPageViewModel(_loadingService, _loading)));
            CreateFeedback = new AsyncRelayCommand(() => OpenFeedbackPage(Id));
        }

        public int Id { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public int MaxOverhang { get; set; }
        public string Countryes { get; set; }
        public List<VehicleModel> Vehicles { get; set; }
        public DateTime? SendToDriverDateTime { get; set; }
        public DateTime DateOfAdd { get; set; }
        public bool IsFavoriteButton { get; set; }

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(LoadingMessage), nameof(IsButtonEnable), nameof(ShowShemeColor), nameof(CanSendFeedback))]
        private LoadingStatuses loadingStatus;

        [ObservableProperty]
        private bool isFavorite;

        /// <summary>
        /// The widest the countries label may be, so the card's other columns keep their room;
        /// the list sets it from the page width.
        /// </summary>
        [ObservableProperty]
        private double countryLabelWidth;

        public string[] _svgs
        {
            set => _schemes = value ?? [];
        }

        public abstract string CarsLabel { get; }

        public int CarCount => Vehicles.Sum(v => v.Count);

        public string DimentionsLabel => SharedAppResource.OverallDimensions;

        /// <summary>
        /// Length / height / overhang of the loading, kept in centimetres, shown in metres.
        /// </summary>
        public string Dimentions => $"{_loading.MaxLength / 100.0:F2} / {MaxHeight / 100.0:F2} / {MaxOverhang / 100.0:F2} m";

        public string TrailerName => string.IsNullOrEmpty(_loading.TrailerName) ? SharedAppResource.RoadTrain : _loading.TrailerName;

        public bool IsNewFromAdmin => _loading.IsNewFromAdmin;

        public string NewLabel => SharedAppResource.NewLabel;

        /// <summary>
        /// The scheme's height, when the calculation loaded to another height than asked.
        /// </summary>
        public bool IsNewHeigth => _loading.NewHeight.HasValue && _loading.NewHeight != MaxHeight;

        public bool IsBetterHeigth => _loading.NewHeight < MaxHeight;

        public string NewHeigthString => IsNewHeigth ? $"{_loading.NewHeight / 100.0:F2} m" : string.Empty;

        public string LoadingMessage => LoadingStatus switch
        {
            LoadingStatuses.Calculated => SharedAppResource.ShowScheme,
            LoadingStatuses.Error => SharedAppResource.CalculationError,
            _ => SharedAppResource.Calculating
        };

        public bool IsButtonEnable => LoadingStatus == LoadingStatuses.Calculated && _schemes.Length > 0;

        public Color ShowShemeColor => IsButtonEnable ? Colors.Red : Colors.Gray;

        /// <summary>
        /// A calculated loading can be rated once.
        /// </summary>
        public bool CanSendFeedback => LoadingStatus == LoadingStatuses.Calculated && !_loading.HasFeedback;

        public int VehiclesListHeigth => Vehicles.Count * VEHICLE_ROW_HEIGHT;

        public int ViewHeightValue => CARD_HEIGHT + VehiclesListHeigth;

        public ICommand AddToFavorite { get; }
        public ICommand OpenCountries { get; }
        public ICommand OpenSheme { get; }
        public ICommand Modify { get; }
        public ICommand CreateFeedback { get; }

        /// <summary>
        /// The texts come from the resources, so asking for every property again gives them in
        /// the new language.
        /// </summary>
        public void OnLanguageChanged()
        {
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Marks or unmarks the loading as a favourite in the service, which keeps at most
        /// MaxNumberOfFavorites of them, and sends the favourites to the server.
        /// </summary>
        private async Task ToggleFavorite()
        {
            if (!IsFavorite && _loadingService.GetFavoritesIds().Length >= _loadingService.MaxNumberOfFavorites)
            {
                await Extensions.Provider.GetService<IPopupService>().DisplayAlertCostom(SharedAppResource.Warning,
                    string.Format(SharedAppResource.MaxFavoritesWarning, _loadingService.MaxNumberOfFavorites), SharedAppResource.Ok);
                return;
            }

            _loading.IsFavorite = !IsFavorite;
            IsFavorite = _loadingService.IsLoadingFavorite(Id);
            _loadingService.UpadateServerFavorites();
        }

        protected abstract Task OpenCountriesPage(CountryLoadingModel[] countries, int maxWidth, int maxHeight, int maxOverhang);
        protected abstract Task OpenShowShemePage(string[] svgs, string trailerName);
        protected abstract Task OpenModifyPage(ModifyPageViewModel vm);
        protected abstract Task OpenFeedbackPage(int id);
    }
}
