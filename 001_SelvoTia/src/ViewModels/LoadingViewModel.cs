/*
 * Supplies page navigation for the shared loading view model. Each override pushes the matching
 * page onto the navigation stack of the selected tab.
 */
using CommunityToolkit.Maui.Views;
using SelvoTia.Composition.Popups;
using SelvoTia.Pages;
using SelvoTia.Resources;
using SelvoTia.VisualEvements;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using SharedMauiLibrary;
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Repositories;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
using System.Threading.Tasks;

namespace SelvoTia.ViewModels
{
    public class LoadingViewModel : BaseLoadingViewModel
    {
        /// <summary>
        /// Resolved from the service provider on every access, so each push goes to whichever tab
        /// is selected at that moment.
        /// </summary>
        private INavigation Navigation => Extensions.Provider.GetService<INavigationService>().Navigation;
        public override string CarsLabel => AppResource.Cars;
        public LoadingViewModel(ILoadingService loadingService, LoadingDto loadingDto) : base(loadingService, loadingDto)
        {

        }

        protected override async Task OpenCountriesPage(CountryLoadingModel[] countries,
                  int maxWidth,
                  int maxHeight,
                  int maxOverhang)
        {
            await Navigation.PushAsync(new CountryListPage(countries, MaxWidth, MaxHeight, MaxOverhang));
        }

        protected override async Task OpenShowShemePage(string[] svgs, string trailerName)
        {
            // The SVG strings and the trailer name are passed to the page unchanged.
            await Navigation.PushAsync(new ShowShemePage(svgs,trailerName));
        }

        protected override async Task OpenModifyPage(ModifyPageViewModel vm)
        {
            await Navigation.PushAsync(new ModifyPage(vm));
        }

        /// <summary>
        /// Only the id is passed; the feedback page gets nothing else from this view model.
        /// </summary>
        protected override async Task OpenFeedbackPage(int id)
        {
            await Navigation.PushAsync(new FeedbackPage(id));
        }
    }
}
