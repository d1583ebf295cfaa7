using System.Text.Json;
using SharedMauiLibrary.ApiService.ApiServiceHelpers;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.AppLogic.Models.ServerModels;
using SharedMauiLibrary.AppLogic.Models.Tables;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.Services
{
    /// <summary>
    /// The driver's loadings in memory (current, from the dispatcher, history), the loading being
    /// created, and the favourites, whose ids are kept in the device's preferences.
    /// </summary>
    public class LoadingService(ApiClient api) : ILoadingService
    {
        public const string FavoritesKey = "FavoriteLoadings";

        NewLoadingModel _newLoading;
        LoadingDto _userLoading;
        List<LoadingDto> _adminLoadings = [];
        List<LoadingDto> _historyLoadings = [];

        /// <summary>Resolved when used: the server service itself takes this service.</summary>
        static IServerService Server => Extensions.Provider.GetService<IServerService>();

        public bool IsNewFromAdmin { get; set; }
        public DateTime LastFavoriteLoading { get; set; }
        public DateTime IncomeLastSendDataTime { get; set; }
        public int MaxNumberOfFavorites { get; set; } = 3;

        // Each loading that comes in is marked with whether it is a favourite.
        public LoadingDto? UserLoading { get => _userLoading; set => _userLoading = MarkFavorite(value); }
        public List<LoadingDto> AdminLoadings { get => _adminLoadings; set => _adminLoadings = MarkFavorites(value); }
        public List<LoadingDto> HistoryLoadings { get => _historyLoadings; set => _historyLoadings = MarkFavorites(value); }
        public LoadingStates CurrentLoadingStatus { get; set; }
        public int? AlternativeNumber { get; set; }
        public int? ServerId { get; set; }
        public (int Id, int Priority)[] CurrentPriorities { get; set; } = [];

        public IEnumerable<LoadingDto> GetAll() =>
            (UserLoading == null ? [] : new[] { UserLoading }).Concat(AdminLoadings).Concat(HistoryLoadings);

        public void UserLoadingToHistory()
        {
            if (UserLoading == null)
                return;
            HistoryLoadings.Insert(0, UserLoading);
            UserLoading = null;
        }

        /// <summary>Prepares the loading that the server service sends (GetNewLoadingModel).</summary>
        public void CreateLoading(NewLoadingDto dto)
        {
            _newLoading = new NewLoadingModel
            {
                Countries = dto.Countries,
                TrailerId = dto.TrailerId,
                TrailerName = dto.TrailerName,
                Vehicles = dto.Vehicles.Where(v => v.Count > 0).ToList()
            }.WithLimitsOf(dto);
            CurrentLoadingStatus = LoadingStates.Created;
        }

        public NewLoadingModel GetNewLoadingModel() => _newLoading;

        public void DeleteLoading(int id)
        {
            if (UserLoading?.Id == id)
                UserLoading = null;
            AdminLoadings.RemoveAll(l => l.Id == id);
            HistoryLoadings.RemoveAll(l => l.Id == id);
        }

        /// <summary>Sends the change to the server, which recalculates the loading, and keeps its answer.</summary>
        public async Task UpdateUserLoading(LoadingRefreshDto refreshDto)
        {
            var loading = MarkFavorite(await api.Put<LoadingDto>(ApiClient.Routes.Loading(refreshDto.Id), refreshDto));
            if (UserLoading?.Id == loading.Id)
            {
                UserLoading = loading;
                return;
            }
            var admin = AdminLoadings.FindIndex(l => l.Id == loading.Id);
            if (admin >= 0)
            {
                loading.IsNewFromAdmin = AdminLoadings[admin].IsNewFromAdmin;
                AdminLoadings[admin] = loading;
            }
            var history = HistoryLoadings.FindIndex(l => l.Id == loading.Id);
            if (history >= 0)
                HistoryLoadings[history] = loading;
        }

        /// <summary>Forgets the loadings; with clearCurrent (the end of a session) also the current one and the favourites.</summary>
        public void ClearLoadings(bool clearCurrent = false)
        {
            AdminLoadings.Clear();
            HistoryLoadings.Clear();
            if (!clearCurrent)
                return;
            UserLoading = null;
            _newLoading = null;
            CurrentLoadingStatus = LoadingStates.None;
            Preferences.Remove(FavoritesKey);
            LastFavoriteLoading = default;
        }

        public void AdminLoadingToHistory(int id)
        {
            var loading = AdminLoadings.FirstOrDefault(l => l.Id == id);
            if (loading == null)
                return;
            AdminLoadings.Remove(loading);
            loading.IsNewFromAdmin = false;
            HistoryLoadings.Insert(0, loading);
        }

        public int[] GetAdminLoadingsId() => AdminLoadings.Select(l => l.Id).ToArray();

        /// <summary>
        /// Adds a loading the dispatcher sent, marked new (and the service's IsNewFromAdmin set, for
        /// the notice on Home); false when that loading is already here.
        /// </summary>
        public bool AddAdminLoading(LoadingDto loadingDto)
        {
            if (GetAll().Any(l => l.Id == loadingDto.Id))
                return false;
            loadingDto.IsFromAdmin = true;
            loadingDto.IsNewFromAdmin = true;
            IsNewFromAdmin = true;
            AdminLoadings.Insert(0, MarkFavorite(loadingDto));
            return true;
        }

        public LoadingVehicle[] GetLoadingVehicles(int id) =>
            GetAll().FirstOrDefault(l => l.Id == id)?.Vehicles
                .Select(v => new LoadingVehicle { LoadingId = id, ModificationId = v.ModificationId, Count = v.Count })
                .ToArray() ?? [];

        // ---------- favourites ----------
        // The ids are kept in the preferences; a loading held here carries its own flag
        // (LoadingDto.IsFavorite), which the loading's card changes before UpadateServerFavorites.

        FavoriteLoadingModel[] StoredFavorites
        {
            get => JsonSerializer.Deserialize<FavoriteLoadingModel[]>(Preferences.Get(FavoritesKey, "[]"));
            set => Preferences.Set(FavoritesKey, JsonSerializer.Serialize(value));
        }

        /// <summary>The stored favourites, changed by the flags of the loadings held here.</summary>
        FavoriteLoadingModel[] Favorites()
        {
            var stored = StoredFavorites;
            var favorites = stored.ToList();
            foreach (var loading in GetAll())
            {
                favorites.RemoveAll(f => f.LoadingId == loading.Id);
                if (loading.IsFavorite)
                    favorites.Add(stored.FirstOrDefault(f => f.LoadingId == loading.Id)
                        ?? new FavoriteLoadingModel { LoadingId = loading.Id, DateOfAdd = DateTime.Now });
            }
            return favorites.OrderBy(f => f.DateOfAdd).ToArray();
        }

        LoadingDto MarkFavorite(LoadingDto loading)
        {
            if (loading != null)
                loading.IsFavorite = StoredFavorites.Any(f => f.LoadingId == loading.Id);
            return loading;
        }

        List<LoadingDto> MarkFavorites(List<LoadingDto> loadings)
        {
            loadings ??= [];
            loadings.ForEach(l => MarkFavorite(l));
            return loadings;
        }

        public bool IsLoadingFavorite(int id) => Favorites().Any(f => f.LoadingId == id);

        public int[] GetFavoritesIds() => Favorites().Select(f => f.LoadingId).ToArray();

        /// <summary>Takes the favourites as the server keeps them (a new install, or after logging in again).</summary>
        public void SetFavorites(IEnumerable<int> loadingIds)
        {
            StoredFavorites = loadingIds.Take(MaxNumberOfFavorites)
                .Select(id => new FavoriteLoadingModel { LoadingId = id, DateOfAdd = DateTime.Now }).ToArray();
            foreach (var loading in GetAll())
                MarkFavorite(loading);
        }

        /// <summary>Keeps the favourites (with the loadings' flags) and sends them to the server.</summary>
        public async void UpadateServerFavorites()
        {
            var favorites = StoredFavorites = Favorites();
            try
            {
                await Server.SendFavorites(favorites);
            }
            catch (Exception ex)
            {
                Extensions.LogService?.Log(new Log(nameof(LoadingService), "Favourites not sent: " + ex.Message, LogType.Server));
            }
        }
    }
}
