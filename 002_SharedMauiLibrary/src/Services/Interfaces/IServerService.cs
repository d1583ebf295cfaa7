/*
 * Declares the server API. It fetches directories, fleet trailers, favorites, admin loadings and
 * modification SVGs. It sends new loadings, favorites, feedback, model requests and sign-up data,
 * and it changes the trailer, language and courier name. Every call returns a Task, and four of
 * them report a bool result.
 */
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.ServerModels;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface IServerService
    {
        Task<FleetTrailerModel[]> GetFleetTrailers();
        Task DownloadDirectories();
        Task UpdateDataBace();
        Task SendNewLoading();
        /// <summary>
        /// The isFirstDataLoad flag is false unless given, and GetAdminLoading takes the same flag.
        /// </summary>
        Task ReceiveData(bool isFirstDataLoad = false);
        Task<List<LoadingDto>> GetFavorites();
        Task GetAdminLoading(int loadingId, bool isFirstDataLoad = false);
        /// <summary>
        /// Overloaded: one form takes a single nullable id, the other any sequence of ids.
        /// </summary>
        Task<ModificationSvgModel[]> GetModifications(int? id);
        Task<ModificationSvgModel[]> GetModifications(IEnumerable<int> modificationsId);
        Task SendFavorites(IEnumerable<FavoriteLoadingModel> favorites, int userId = -1);
        Task LoadLoadings();
        Task UpdateCounrierNameFromServer(string languageCode);
        Task<bool> ChangeTrailer(int trailerId);
        Task SendFeedback(FeedbackModel feedback);
        Task<bool> SendModelRequest(SendModelRequestModel requestModel);
        Task<bool> IsCarCarrierActive(int carCarrierId);
        Task<bool> SignUp(SignUpModel model);
        Task LanguageChange(SharedMauiLibrary.AppLogic.Enums.Language language);
    }
}
