using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.AppLogic.DataTransferObjects
{
    /// <summary>
    /// The limits of a route or a loading: lengths in cm, axle loads in kg.
    /// </summary>
    public class LoadingLimits
    {
        public int MaxLength { get; set; }
        public int MaxHeight { get; set; }
        public int MaxOverhang { get; set; }
        public int MaxTrailerAxleLoad { get; set; }
        public int MaxTruckFrontAxleLoad { get; set; }
        public int MaxTruckRearAxleLoad { get; set; }
    }

    public static class LoadingLimitsExtensions
    {
        public static T WithLimitsOf<T>(this T target, LoadingLimits source) where T : LoadingLimits
        {
            target.MaxLength = source.MaxLength;
            target.MaxHeight = source.MaxHeight;
            target.MaxOverhang = source.MaxOverhang;
            target.MaxTrailerAxleLoad = source.MaxTrailerAxleLoad;
            target.MaxTruckFrontAxleLoad = source.MaxTruckFrontAxleLoad;
            target.MaxTruckRearAxleLoad = source.MaxTruckRearAxleLoad;
            return target;
        }
    }

    /// <summary>
    /// A loading as the server sends it: route, limits, trailer, cars and the calculated schemes.
    /// </summary>
    public class LoadingDto : LoadingLimits
    {
        public int Id { get; set; }
        public int? ServerId { get; set; }
        public DateTime DateOfAdd { get; set; }
        public DateTime? SendToDriverDateTime { get; set; }
        public CountryLoadingModel[] Countries { get; set; } = [];
        public int MaxWidth { get; set; }
        public int TrailerId { get; set; }
        public string TrailerName { get; set; }
        public List<VehicleModel> Vehicles { get; set; } = [];
        public string[] Svgs { get; set; } = [];
        public LoadingStatuses Status { get; set; }
        public bool IsFromAdmin { get; set; }
        public bool IsNewFromAdmin { get; set; }
        public bool HasFeedback { get; set; }
        /// <summary>Marked by the driver to be kept; the favourites are sent to the server.</summary>
        public bool IsFavorite { get; set; }
        /// <summary>The scheme's loaded height where it differs from the asked maximum.</summary>
        public int? NewHeight { get; set; }
    }

    public class NewLoadingDto : LoadingLimits
    {
        public CountryLoadingModel[] Countries { get; set; } = [];
        public int TrailerId { get; set; }
        public string TrailerName { get; set; }
        public List<VehicleModel> Vehicles { get; set; } = [];
    }

    /// <summary>
    /// A change to the current loading: new limits and cars, to be recalculated by the server.
    /// </summary>
    public class LoadingRefreshDto : LoadingLimits
    {
        public int Id { get; set; }
        public List<VehicleModel> Vehicles { get; set; } = [];
    }
}
