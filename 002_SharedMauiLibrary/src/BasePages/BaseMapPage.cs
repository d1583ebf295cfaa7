using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels;
using HybridWebView = SharedMauiLibrary.Views.HybridWebView;

namespace SharedMauiLibrary.BasePages
{
    /// <summary>
    /// Base of the page where the route is picked on a web map; the app's page gives the country
    /// list page and the map's colours, and opens the cars page on OpenAddCarPage.
    /// </summary>
    public abstract class BaseMapPage : ContentPage
    {
        protected MapViewModel _vm;

        /// <summary>The page with the route's countries and maxima, working on _vm.</summary>
        public abstract Page CountryListPage { get; }
        public abstract MapTheme Theme { get; }

        /// <summary>Raised by Continue with the route and its limits.</summary>
        public event Action<NewLoadingDto> OpenAddCarPage;

        /// <summary>
        /// Called once the page's XAML is loaded. The map shows once its page has loaded.
        /// </summary>
        protected void Init(HybridWebView map)
        {
            BindingContext = _vm = new MapViewModel { Theme = Theme };
            map.Navigated += (s, e) => map.IsVisible = true;
        }

        /// <summary>
        /// Hands the route on to the cars page; without a country there is no route, and the
        /// driver is told to pick one.
        /// </summary>
        protected async Task Continue()
        {
            if (!_vm.Countries.Any())
            {
                await Extensions.Provider.GetService<IPopupService>()
                    .DisplayAlertCostom(SharedAppResource.Warning, SharedAppResource.SelectCountry);
                return;
            }
            OpenAddCarPage?.Invoke(_vm.CreateNewLoading());
        }
    }
}
