using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.ViewModels.ElemantViewModels;

namespace SharedMauiLibrary.Services
{
    /// <summary>
    /// Holds the account service and sends the user to the sign-in page when it logs out; the app
    /// decides which page comes next.
    /// </summary>
    public abstract class BaseNavigationService : INavigationService
    {
        protected IAccountService _accountService;

        public abstract INavigation Navigation { get; }

        public void Initialize(IAccountService accountService)
        {
            _accountService = accountService;
            _accountService.LoggedOut += OnLogout;
        }

        public abstract void NextPage();

        protected abstract void OnLogout();

        public abstract Task PopToRoot();

        public abstract Task OpenPointCarList(LoadingPointViewModel viewModel);
    }
}
