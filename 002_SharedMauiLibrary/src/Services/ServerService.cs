using System.Net;
using CommunityToolkit.Mvvm.Messaging;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Messages;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.DatabaseModels;
using SharedMauiLibrary.Repositories;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.Services
{
    /// <summary>
    /// What the app asks the server, over <see cref="ApiClient"/>. A failed request is logged; the
    /// methods that answer yes or no answer no, the others throw HttpRequestException (the reference
    /// data download tells the user instead).
    /// </summary>
    public class ServerService(ApiClient api, ILoadingService loadingService, ReferenceRepository repository) : IServerService
    {
        public Task<FleetTrailerModel[]> GetFleetTrailers() =>
            Logged(nameof(GetFleetTrailers), () => api.Get<FleetTrailerModel[]>(ApiClient.Routes.Trailers));

        /// <summary>
        /// Fetches the brands, modifications and countries with their limits and stores them in the
        /// local database, announcing each part; marks the database downloaded once all is stored.
        /// </summary>
        public async Task DownloadDirectories()
        {
            try
            {
                WeakReferenceMessenger.Default.Send(new InsertingMarksStartMessage());
                await repository.ReplaceMarks(await api.Get<MarkTable[]>(ApiClient.Routes.Marks));

                WeakReferenceMessenger.Default.Send(new InsertingModelsStartMessage());
                await repository.ReplaceModifications(await api.Get<ModificationTable[]>(ApiClient.Routes.Modifications));

                WeakReferenceMessenger.Default.Send(new InsertingCountriesStartMessage());
                await repository.ReplaceCountries(await api.Get<CountryTable[]>(ApiClient.Routes.Countries));

                AppData.IsDbDowland = true;
                WeakReferenceMessenger.Default.Send(new DataReceivedMessage());
            }
            catch (Exception ex)
            {
                Log(nameof(DownloadDirectories), ex);
                var popups = Extensions.Provider?.GetService<IPopupService>();
                if (popups != null)
                    await popups.DisplayAlertCostom(SharedAppResource.Warning, SharedAppResource.NoInternet);
            }
        }

        public Task UpdateDataBace() => DownloadDirectories();

        /// <summary>Sends the loading being created; the server's answer becomes the current loading.</summary>
        public async Task SendNewLoading()
        {
            var model = loadingService.GetNewLoadingModel()
                ?? throw new InvalidOperationException("No loading was created to send.");
            loadingService.CurrentLoadingStatus = LoadingStates.Sent;
            LoadingDto loading;
            try
            {
                loading = await Logged(nameof(SendNewLoading), () => api.Post<LoadingDto>(ApiClient.Routes.Loadings, model));
            }
            catch
            {
                loadingService.CurrentLoadingStatus = LoadingStates.Created;
                throw;
            }
            loadingService.UserLoadingToHistory();
            loadingService.UserLoading = loading;
            loadingService.CurrentLoadingStatus = LoadingStates.Calculated;
            loadingService.IncomeLastSendDataTime = DateTime.Now;
        }

        /// <summary>
        /// The loadings, the dispatcher's loadings already delivered to this driver (restored after a
        /// restart, not as new), and (first time in a session) the favourites.
        /// </summary>
        public async Task ReceiveData(bool isFirstDataLoad = false)
        {
            var answer = await FetchLoadings();
            foreach (var id in answer.Admin.Except(loadingService.GetAdminLoadingsId()))
                await GetAdminLoading(id, true);
            if (isFirstDataLoad || loadingService.LastFavoriteLoading == default)
                await GetFavorites();
        }

        /// <summary>The same as ReceiveData: the loadings page's refresh.</summary>
        public Task LoadLoadings() => ReceiveData();

        /// <summary>The driver's current loading and history as the server keeps them (the dispatcher's loadings stay).</summary>
        async Task<LoadingsAnswer> FetchLoadings()
        {
            var answer = await Logged(nameof(LoadLoadings), () => api.Get<LoadingsAnswer>(ApiClient.Routes.Loadings));
            loadingService.UserLoading = answer.Current;
            loadingService.HistoryLoadings = answer.History;
            loadingService.CurrentLoadingStatus = answer.Current == null ? LoadingStates.None : LoadingStates.Calculated;
            return answer;
        }

        /// <summary>The favourite loadings as the server keeps them; a device that keeps none takes them.</summary>
        public async Task<List<LoadingDto>> GetFavorites()
        {
            var favorites = await Logged(nameof(GetFavorites), () => api.Get<List<LoadingDto>>(ApiClient.Routes.Favorites));
            loadingService.LastFavoriteLoading = DateTime.Now;
            if (loadingService.GetFavoritesIds().Length == 0 && loadingService is LoadingService service)
                service.SetFavorites(favorites.Select(l => l.Id));
            return favorites;
        }

        /// <summary>
        /// Fetches a loading the dispatcher prepared and adds it to the dispatcher's loadings, once per
        /// id; restored at the first data load, it is not shown as new.
        /// </summary>
        public async Task GetAdminLoading(int loadingId, bool isFirstDataLoad = false)
        {
            if (loadingService.GetAdminLoadingsId().Contains(loadingId))
                return;
            var loading = await Logged(nameof(GetAdminLoading), () => api.Get<LoadingDto>(ApiClient.Routes.AdminLoading(loadingId)));
            var wasNewFromAdmin = loadingService.IsNewFromAdmin;
            if (loadingService.AddAdminLoading(loading) && isFirstDataLoad)
            {
                loading.IsNewFromAdmin = false;
                loadingService.IsNewFromAdmin = wasNewFromAdmin;
            }
        }

        /// <summary>The side views of the modifications; all of them for a null id.</summary>
        public Task<ModificationSvgModel[]> GetModifications(int? id) =>
            GetModifications(id == null ? [] : [id.Value]);

        public Task<ModificationSvgModel[]> GetModifications(IEnumerable<int> modificationsId) =>
            Logged(nameof(GetModifications), () => api.Get<ModificationSvgModel[]>(ApiClient.Routes.ModificationSvgs(modificationsId)));

        /// <summary>Stores the favourites on the server, for the driver of the session (userId is not needed).</summary>
        public Task SendFavorites(IEnumerable<FavoriteLoadingModel> favorites, int userId = -1) =>
            Logged(nameof(SendFavorites), () => api.Put(ApiClient.Routes.Favorites, favorites.ToArray()));

        /// <summary>Asks the server to send the driver's names in that language from now on.</summary>
        public Task UpdateCounrierNameFromServer(string languageCode) =>
            Logged(nameof(UpdateCounrierNameFromServer), () => api.Put(ApiClient.Routes.DriverNames, new { languageCode }));

        public async Task<bool> ChangeTrailer(int trailerId)
        {
            try
            {
                await api.Put(ApiClient.Routes.DriverTrailer, new { trailerId });
                return true;
            }
            catch (HttpRequestException ex)
            {
                Log(nameof(ChangeTrailer), ex);
                return false;
            }
        }

        /// <summary>Sends the feedback; a loading it is about is marked as having feedback.</summary>
        public async Task SendFeedback(FeedbackModel feedback)
        {
            await Logged(nameof(SendFeedback), () => api.Post(ApiClient.Routes.Feedback, feedback));
            var loading = loadingService.GetAll().FirstOrDefault(l => l.Id == feedback.LoadingId);
            if (loading != null)
                loading.HasFeedback = true;
        }

        public Task<bool> SendModelRequest(SendModelRequestModel requestModel) =>
            Answered(nameof(SendModelRequest), () => api.Post(ApiClient.Routes.ModelRequests, requestModel));

        public async Task<bool> IsCarCarrierActive(int carCarrierId)
        {
            try
            {
                return (await api.Get<CarCarrierState>(ApiClient.Routes.CarCarrierActive(carCarrierId))).Active;
            }
            catch (HttpRequestException ex)
            {
                Log(nameof(IsCarCarrierActive), ex);
                return false;
            }
        }

        public Task<bool> SignUp(SignUpModel model) =>
            Answered(nameof(SignUp), () => api.Post(ApiClient.Routes.SignUp, model));

        /// <summary>Tells the server the language the driver chose.</summary>
        public Task LanguageChange(SharedMauiLibrary.AppLogic.Enums.Language language) =>
            Logged(nameof(LanguageChange), () => api.Put(ApiClient.Routes.DriverLanguage, new { language = language.ToString() }));

        // ---------- helpers ----------

        static async Task<bool> Answered(string source, Func<Task> request)
        {
            try
            {
                await request();
                return true;
            }
            catch (HttpRequestException ex)
            {
                Log(source, ex);
                return false;
            }
        }

        static async Task Logged(string source, Func<Task> request)
        {
            try
            {
                await request();
            }
            catch (Exception ex)
            {
                Log(source, ex);
                throw;
            }
        }

        static async Task<T> Logged<T>(string source, Func<Task<T>> request)
        {
            try
            {
                return await request();
            }
            catch (Exception ex)
            {
                Log(source, ex);
                throw;
            }
        }

        static void Log(string source, Exception ex) =>
            Extensions.LogService?.Log(new Log(nameof(ServerService), $"{source}: {ex.Message}", LogType.Server));

        class CarCarrierState
        {
            public bool Active { get; set; }
        }
    }
}
