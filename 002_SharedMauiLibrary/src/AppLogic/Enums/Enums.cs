/*
 * Small enums for units, list and tab states, log kinds, loading states and loading statuses;
 * LoadingStatuses rides in LoadingDto, which the API client's converter writes by member name.
 */
namespace SharedMauiLibrary.AppLogic.Enums
{
    public enum Unit { M, M2, Cm, Metrix, Imperial, UnitedStates }

    public enum CountriesListState { Default, Expanded }

    public enum CurrentLoadingTab { CurrentLoadings, LoadingsArchive }

    public enum LogType { Common, Error, Server }

    public enum LoadingStates { None, Created, Sent, Calculated }

    public enum LoadingStatuses { Calculating, Calculated, Error }
}
