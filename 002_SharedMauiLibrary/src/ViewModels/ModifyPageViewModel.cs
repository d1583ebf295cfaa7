using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// A loading's limits and cars, changed by the driver. The car pickers, counts and the model
    /// cap are those of the add page; Continue sends the changed loading to the server for a new
    /// calculation and returns to the list.
    /// </summary>
    public partial class ModifyPageViewModel : ComplexAddPageViewModel
    {
        private readonly ILoadingService _loadingService;
        private readonly int _loadingId;
        private IAsyncRelayCommand _createLoadingCommand;

        /// <summary>
        /// The limits being edited: millimetres and kilograms.
        /// </summary>
        public LoadingInfo Info { get; }

        /// <summary>
        /// Sends the changes instead of creating a new loading.
        /// </summary>
        public new IAsyncRelayCommand CreateLoadingCommand => _createLoadingCommand ??= new AsyncRelayCommand(SendChanges);

        /// <summary>
        /// The add page's new-loading data is not used here: Continue sends a refresh of this
        /// loading.
        /// </summary>
        public ModifyPageViewModel(ILoadingService loadingService, LoadingDto loading) : base(new NewLoadingDto())
        {
            _loadingService = loadingService;
            _loadingId = loading.Id;
            Info = new LoadingInfo
            {
                MaxLoadedLength = loading.MaxLength,
                MaxLoadedHeight = loading.MaxHeight,
                MaxOverhang = loading.MaxOverhang,
                MaxTruckFrontAxleLoad = loading.MaxTruckFrontAxleLoad,
                MaxTruckRearAxleLoad = loading.MaxTruckRearAxleLoad,
                MaxTrailerAxleLoad = loading.MaxTrailerAxleLoad
            };
            foreach (var vehicle in loading.Vehicles)
            {
                Vehicles.Add(new Vehicle
                {
                    Modification = new ModificationModel
                    {
                        Id = vehicle.ModificationId,
                        Name = vehicle.FullName,
                        Length = vehicle.Length,
                        Height = vehicle.Height,
                        Weight = vehicle.Weight
                    },
                    Count = vehicle.Count
                });
            }
        }

        private async Task SendChanges()
        {
            await _loadingService.UpdateUserLoading(new LoadingRefreshDto
            {
                Id = _loadingId,
                MaxLength = Info.MaxLoadedLength,
                MaxHeight = Info.MaxLoadedHeight,
                MaxOverhang = Info.MaxOverhang,
                MaxTrailerAxleLoad = Info.MaxTrailerAxleLoad,
                MaxTruckFrontAxleLoad = Info.MaxTruckFrontAxleLoad,
                MaxTruckRearAxleLoad = Info.MaxTruckRearAxleLoad,
                Vehicles = Vehicles.Select(v => v.ToModel()).ToList()
            });
            await Extensions.Provider.GetService<INavigationService>().Navigation.PopAsync();
        }

        /// <summary>
        /// Written by the page's entries (two-way), read when the changes are sent.
        /// </summary>
        public class LoadingInfo
        {
            public int MaxLoadedLength { get; set; }
            public int MaxLoadedHeight { get; set; }
            public int MaxOverhang { get; set; }
            public int MaxTruckFrontAxleLoad { get; set; }
            public int MaxTruckRearAxleLoad { get; set; }
            public int MaxTrailerAxleLoad { get; set; }
        }
    }
}
