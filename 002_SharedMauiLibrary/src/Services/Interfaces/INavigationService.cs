/*
 * Declares app navigation. Initialize receives an IAccountService, and the other members advance a
 * page, pop to the root, open a loading point's car list, and expose the underlying INavigation.
 */
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface INavigationService
    {
        Task OpenPointCarList(LoadingPointViewModel viewModel);
        void Initialize(IAccountService accountService);
        void NextPage();
        Task PopToRoot();
        INavigation Navigation { get; }
    }
}
