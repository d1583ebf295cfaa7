using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Repositories;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The route being picked on the map: its countries in the order they were picked, and the
    /// strictest limits over them, which the driver may still change on the country list.
    /// </summary>
    public partial class MapViewModel : ObservableObject
    {
        const double LIST_HEIGHT = 100;
        const double EXPANDED_LIST_HEIGHT = 350;

        /// <summary>The reference countries, read once for the life of the map.</summary>
        Task<CountryLoadingModel[]> _referenceCountries;
        CountryLoadingModel[] _route = [];

        /// <summary>Run by map.html with the picked country codes, e.g. "LT,PL,DE".</summary>
        public Command<string> ChangeCountryesCommand { get; }
        /// <summary>Run by map.html with the overall length, height and overhang.</summary>
        public Command<(int, int, int)> ChangeOverallDimention { get; }

        /// <summary>Set by the page; sent to the map's script with the picked countries.</summary>
        public MapTheme Theme { get; set; }

        [ObservableProperty]
        private bool _webIsEnable = true;

        [ObservableProperty]
        private double _heightOfCountryList = LIST_HEIGHT;

        [ObservableProperty]
        private CountriesListState _currentListState;

        [ObservableProperty]
        private string _path;

        [ObservableProperty]
        private IEnumerable<CountryListViewModel> _countries = [];

        [ObservableProperty]
        private int _maxLendth;

        [ObservableProperty]
        private int _maxHeight;

        [ObservableProperty]
        private int _maxOverhang;

        [ObservableProperty]
        private int _maxTrailerAxleLoad;

        [ObservableProperty]
        private int _maxTruckFrontAxleLoad;

        [ObservableProperty]
        private int _maxTruckRearAxleLoad;

        public MapViewModel()
        {
            ChangeCountryesCommand = new Command<string>(async codes => await ChangeCountries(codes));
            ChangeOverallDimention = new Command<(int, int, int)>(dimentions =>
                (MaxLendth, MaxHeight, MaxOverhang) = dimentions);
        }

        /// <summary>
        /// The expanded list covers the map, which then takes no touches.
        /// </summary>
        partial void OnCurrentListStateChanged(CountriesListState value)
        {
            HeightOfCountryList = value == CountriesListState.Expanded ? EXPANDED_LIST_HEIGHT : LIST_HEIGHT;
            WebIsEnable = value == CountriesListState.Default;
        }

        async Task ChangeCountries(string codes)
        {
            _referenceCountries ??= Extensions.Provider.GetService<ReferenceRepository>().GetCountries();
            var reference = await _referenceCountries;
            var picked = (codes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(code => reference.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase)))
                .Where(c => c != null)
                .ToArray();
            _route = picked.Select((c, i) => OnRoute(c, i == 0 || i == picked.Length - 1)).ToArray();

            Countries = _route.Select(c => new CountryListViewModel(c)).ToArray();
            Path = string.Join(" - ", _route.Select(c => c.Code));
            MaxLendth = Strictest(c => c.MaxLength);
            MaxHeight = Strictest(c => c.MaxHeight);
            MaxOverhang = Strictest(c => c.MaxOverhang);
            MaxTrailerAxleLoad = Strictest(c => c.MaxTrailerAxleLoad);
            MaxTruckFrontAxleLoad = Strictest(c => c.MaxTruckFrontAxleLoad);
            MaxTruckRearAxleLoad = Strictest(c => c.MaxTruckRearAxleLoad);
        }

        int Strictest(Func<CountryLoadingModel, int> limit) => _route.Length == 0 ? 0 : _route.Min(limit);

        /// <summary>A copy of a reference country, marked when it starts or ends the route.</summary>
        static CountryLoadingModel OnRoute(CountryLoadingModel country, bool isExtern) =>
            new CountryLoadingModel { Code = country.Code, Name = country.Name, IsExtern = isExtern }.WithLimitsOf(country);

        /// <summary>
        /// Takes the maxima the driver set on the country list.
        /// </summary>
        public void ChangeParametres(MaxValueViewModel maxLength, MaxValueViewModel maxHeigth, MaxValueViewModel maxOverHang,
            MaxValueViewModel maxTrailerAxleLoad, MaxValueViewModel maxTruckFrontAxleLoad, MaxValueViewModel maxTruckRearAxleLoad)
        {
            MaxLendth = maxLength.Value;
            MaxHeight = maxHeigth.Value;
            MaxOverhang = maxOverHang.Value;
            MaxTrailerAxleLoad = maxTrailerAxleLoad.Value;
            MaxTruckFrontAxleLoad = maxTruckFrontAxleLoad.Value;
            MaxTruckRearAxleLoad = maxTruckRearAxleLoad.Value;
        }

        /// <summary>
        /// What the map's script needs once loaded: its colours and the countries already picked.
        /// </summary>
        public string GetMapData() => JsonSerializer.Serialize(new
        {
            countries = _route.Select(c => c.Code),
            theme = new
            {
                selected = Theme.SelectedColor.ToRgbaHex(true),
                border = Theme.BorderColor.ToRgbaHex(true),
                hover = Theme.HoverColor.ToRgbaHex(true),
                background = Theme.BackgroundColor.ToRgbaHex(true),
                text = Theme.TextColor.ToRgbaHex(true),
                country = Theme.CountryColor.ToRgbaHex(true)
            }
        });

        /// <summary>The route and its limits, for the page that adds the cars.</summary>
        public NewLoadingDto CreateNewLoading() => new()
        {
            Countries = _route,
            MaxLength = MaxLendth,
            MaxHeight = MaxHeight,
            MaxOverhang = MaxOverhang,
            MaxTrailerAxleLoad = MaxTrailerAxleLoad,
            MaxTruckFrontAxleLoad = MaxTruckFrontAxleLoad,
            MaxTruckRearAxleLoad = MaxTruckRearAxleLoad
        };
    }
}
