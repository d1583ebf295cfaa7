/*
 * Marks a type that holds a settable list of StageVehicle entries.
 */
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels.Interfaces
{
    public interface IVehicleCollection
    {
        List<StageVehicle> StageVehicles { get; set; }
    }
}
