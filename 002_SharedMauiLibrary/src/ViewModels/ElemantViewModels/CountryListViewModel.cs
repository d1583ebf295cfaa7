using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.ViewModels.ElemantViewModels
{
    /// <summary>
    /// A country of the route as its row shows it: the country's own limits, in the units of the
    /// reference data (the row views scale them for display).
    /// </summary>
    public class CountryListViewModel(CountryLoadingModel country)
    {
        public string Name { get; } = country.Name;
        public double Lenght { get; } = country.MaxLength;
        public double Height { get; } = country.MaxHeight;
        public double Overhand { get; } = country.MaxOverhang;
        public double MaxTrailerAxleLoad { get; } = country.MaxTrailerAxleLoad;
        public double MaxTruckFrontAxleLoad { get; } = country.MaxTruckFrontAxleLoad;
        public double MaxTruckRearAxleLoad { get; } = country.MaxTruckRearAxleLoad;
        /// <summary>The first or last country of the route.</summary>
        public bool IsExtern { get; } = country.IsExtern;
    }
}
