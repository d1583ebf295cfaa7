/*
 * Shows the fleet's trailers with the driver's current one marked and lets the driver switch to
 * another. The constructor starts the load, which fetches the trailers and the driver and marks
 * the trailer whose Id equals the driver's TrailerId. SelectTrailer asks the server for the change
 * and raises TrailerSelected only when the server reports success. Both share IsBusy, so a pick
 * made while loading or changing is ignored.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The fleet's trailers, the driver's current one ticked; picking one changes it on the server.
    /// </summary>
    public partial class SelectTrailerPageViewModel : ObservableObject
    {
        /// <summary>
        /// Raised once the server has changed the trailer; the page sends ChangeTrailerMessage and
        /// goes back.
        /// </summary>
        public event Func<Task> TrailerSelected;

        [ObservableProperty]
        private bool isBusy;

        [ObservableProperty]
        private IEnumerable<TrailerModel> possibleTrailers;

        public SelectTrailerPageViewModel()
        {
            LoadTrailers();
        }

        private async Task LoadTrailers()
        {
            IsBusy = true;
            try
            {
                var trailers = await Extensions.Provider.GetService<IServerService>().GetFleetTrailers();
                var driver = await Extensions.Provider.GetService<IAccountService>().GetDriver();

                // With no driver, driver?.TrailerId is null, so no trailer is marked.
                PossibleTrailers = trailers.Select(t => new TrailerModel
                {
                    Id = t.Id,
                    Name = t.Name,
                    Vin = t.Vin,
                    Number = t.Number,
                    IsSelected = t.Id == driver?.TrailerId
                }).ToArray();
            }
            finally
            {
                IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task SelectTrailer(TrailerModel trailer)
        {
            if (trailer == null || IsBusy)
            {
                return;
            }

            IsBusy = true;
            bool isChanged;
            try
            {
                isChanged = await Extensions.Provider.GetService<IServerService>().ChangeTrailer(trailer.Id);
            }
            finally
            {
                // Cleared in finally so a failing call does not leave the list blocked; the
                // exception still propagates.
                IsBusy = false;
            }

            // When the server reports no change, the page stays open.
            if (isChanged && TrailerSelected != null)
            {
                await TrailerSelected();
            }
        }
    }
}
