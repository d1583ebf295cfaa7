namespace SharedMauiLibrary.ViewModels.ElemantViewModels
{
    /// <summary>
    /// A point of a route where cars are loaded or unloaded. The car-carrier app has no such
    /// points yet: INavigationService and IVehicleCollection name these types only.
    /// </summary>
    public class LoadingPointViewModel { }

    /// <summary>
    /// A car of a route's stage (see LoadingPointViewModel).
    /// </summary>
    public class StageVehicle { }
}
