using CommunityToolkit.Mvvm.ComponentModel;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// One maximum of the route (length, height, overhang in cm; an axle load in kg), edited in
    /// its column of the country list.
    /// </summary>
    public partial class MaxValueViewModel : ObservableObject
    {
        [ObservableProperty]
        private int _value;
    }

    /// <summary>
    /// The route's countries with their limits and the route's maxima: editable when opened from
    /// the map, read-only when opened from a loading card.
    /// </summary>
    public class CountryListPageViewModel
    {
        public bool IsReadOnly { get; }
        public IEnumerable<CountryListViewModel> Countries { get; } = [];

        public MaxValueViewModel MaxLength { get; } = new();
        public MaxValueViewModel MaxHeigth { get; } = new();
        public MaxValueViewModel MaxOverHang { get; } = new();
        public MaxValueViewModel MaxTruckFrontAxleLoad { get; } = new();
        public MaxValueViewModel MaxTruckRearAxleLoad { get; } = new();
        public MaxValueViewModel MaxTrailerAxleLoad { get; } = new();

        public CountryListPageViewModel()
        {
        }

        /// <summary>The map's route and the maxima it shows now.</summary>
        public CountryListPageViewModel(MapViewModel map)
        {
            Countries = map.Countries;
            MaxLength.Value = map.MaxLendth;
            MaxHeigth.Value = map.MaxHeight;
            MaxOverHang.Value = map.MaxOverhang;
            MaxTruckFrontAxleLoad.Value = map.MaxTruckFrontAxleLoad;
            MaxTruckRearAxleLoad.Value = map.MaxTruckRearAxleLoad;
            MaxTrailerAxleLoad.Value = map.MaxTrailerAxleLoad;
        }

        /// <summary>
        /// A loading's route, read-only. The card's width is its loaded length (the map's script
        /// reports the same three as width, height and overhang); the axle loads are the route's
        /// strictest.
        /// </summary>
        public CountryListPageViewModel(CountryLoadingModel[] countries, int maxHeight, int maxWidth, int maxOverhang)
        {
            IsReadOnly = true;
            Countries = countries.Select(c => new CountryListViewModel(c)).ToArray();
            MaxLength.Value = maxWidth;
            MaxHeigth.Value = maxHeight;
            MaxOverHang.Value = maxOverhang;
            if (countries.Length == 0)
                return;
            MaxTruckFrontAxleLoad.Value = countries.Min(c => c.MaxTruckFrontAxleLoad);
            MaxTruckRearAxleLoad.Value = countries.Min(c => c.MaxTruckRearAxleLoad);
            MaxTrailerAxleLoad.Value = countries.Min(c => c.MaxTrailerAxleLoad);
        }
    }
}
