using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.AppLogic.DataTransferObjects
{
    /// <summary>
    /// A loading as the server sends it: route, limits, trailer, cars and the calculated schemes.
    /// </summary>
    public class LoadingDto
    {
        public int Id { get; set; }
        public int? ServerId { get; set; }
        public DateTime DateOfAdd { get; set; }
        public DateTime? SendToDriverDateTime { get; set; }
        public CountryLoadingModel[] Countries { get; set; } = [];
        public int MaxLength { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
        public int MaxOverhang { get; set; }
        public int MaxTrailerAxleLoad { get; set; }
        public int MaxTruckFrontAxleLoad { get; set; }
        public int MaxTruckRearAxleLoad { get; set; }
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

    public class NewLoadingDto
    {
        public CountryLoadingModel[] Countries { get; set; } = [];
        public int TrailerId { get; set; }
        public string TrailerName { get; set; }
        public int MaxLength { get; set; }
        public int MaxHeight { get; set; }
        public int MaxOverhang { get; set; }
        public int MaxTrailerAxleLoad { get; set; }
        public int MaxTruckFrontAxleLoad { get; set; }
        public int MaxTruckRearAxleLoad { get; set; }
        public List<VehicleModel> Vehicles { get; set; } = [];
    }

    /// <summary>
    /// A change to the current loading: new limits and cars, to be recalculated by the server.
    /// </summary>
    public class LoadingRefreshDto
    {
        public int Id { get; set; }
        public int MaxLength { get; set; }
        public int MaxHeight { get; set; }
        public int MaxOverhang { get; set; }
        public int MaxTrailerAxleLoad { get; set; }
        public int MaxTruckFrontAxleLoad { get; set; }
        public int MaxTruckRearAxleLoad { get; set; }
        public List<VehicleModel> Vehicles { get; set; } = [];
    }
}
