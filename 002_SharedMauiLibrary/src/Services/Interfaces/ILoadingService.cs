/*
 * Declares the store for loadings. It holds at most one current UserLoading, a list of
 * admin-assigned loadings and a list of history loadings. Separate calls move a user loading or an
 * admin loading into history. Favorites are tracked by id under a settable maximum and pushed to
 * the server. Status, the alternative and server numbers, and the last-send and favorite-loading
 * timestamps describe the state used when data is exchanged.
 */
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.CourierModels;
using SharedMauiLibrary.AppLogic.Models.Tables;
using SharedMauiLibrary.Services.Admin;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface ILoadingService
    {
        //Для кращого завантаження даних під час першого запуску (для навігації по точках рейсу до прибуття водія)
        bool IsNewFromAdmin { get; set; }
        DateTime LastFavoriteLoading { get; set; }
        DateTime IncomeLastSendDataTime { get; set; }
        int MaxNumberOfFavorites { get; set; }
        void UserLoadingToHistory();
        void CreateLoading(NewLoadingDto dto);
        /// <summary>
        /// Nullable, so there may be no current user loading, and readers must check for null
        /// before use.
        /// </summary>
        LoadingDto? UserLoading { get; set; }
        List<LoadingDto> AdminLoadings { get; set; }
        List<LoadingDto> HistoryLoadings { get; set; }
        IEnumerable<LoadingDto> GetAll();
        LoadingStates CurrentLoadingStatus { get; set; }
        int? AlternativeNumber { get; set; }
        int? ServerId { get; set; }
        void DeleteLoading(int id);
        public NewLoadingModel GetNewLoadingModel();
        Task UpdateUserLoading(LoadingRefreshDto refreshDto);
        void ClearLoadings(bool clearCurrent = false);
        void AdminLoadingToHistory(int id);
        bool IsLoadingFavorite(int id);
        public int[] GetAdminLoadingsId();
        public int[] GetFavoritesIds();
        public void UpadateServerFavorites();
        public bool AddAdminLoading(LoadingDto loadingDto);
        LoadingVehicle[] GetLoadingVehicles(int id);
        (int Id,int Priority)[] CurrentPriorities { get; set; }
    }
}
