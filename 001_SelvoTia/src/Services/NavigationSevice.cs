/*
 * Chooses the app's root page from stored setup state and hands the base service the INavigation
 * of the selected tab's navigation stack.
 */
using SelvoTia.Pages;
using Microsoft.Maui.Controls;
using SharedMauiLibrary.Services;
using SharedMauiLibrary.SettingsData;
using SharedMauiLibrary.ViewModels.ElemantViewModels;
using System.Threading.Tasks;

namespace SelvoTia.Services
{
    public class NavigationSevice : BaseNavigationService
    {
        Page MainPage
        {
            get => Microsoft.Maui.Controls.Application.Current.MainPage;
            set => Microsoft.Maui.Controls.Application.Current.MainPage = value;
        }
        /// <summary>
        /// Needs the application root to be a MainPage whose selected tab is a NavigationPage.
        /// Otherwise an as-cast yields null and reading it throws.
        /// </summary>
        public override INavigation Navigation => ((MainPage as MainPage).CurrentPage as NavigationPage).Navigation;

        public NavigationSevice()
        {

        }

        /// <summary>
        /// Checks run in order: intro, authorization, language, database. The first unmet check
        /// sets a new NavigationPage root and returns, and only when all pass does the tabbed
        /// MainPage become root.
        /// </summary>
        public override void NextPage()
        {
            if (!AppData.IsIntroShowed)
            {
                MainPage = new NavigationPage(new StartPage());

                return;
            }
            if (!_accountService.IsAuthorized())
            {
                MainPage = new NavigationPage(new PhonePage());

                return;
            }

            if (!AppData.IsLanguageSet)
            {
                MainPage = new NavigationPage(new SetupCountryPage());
                return;
            }

            if (!AppData.IsDbDowland)
            {
                MainPage = new NavigationPage(new LoadDataBasePage());
                return;
            }

            MainPage = new MainPage();

        }

        protected override void OnLogout()
        {
            MainPage = new NavigationPage(new PhonePage());
        }

        /// <summary>
        /// Pops only the selected tab's stack; other tabs keep their pages.
        /// </summary>
        public override async Task PopToRoot()
        {
            await (((MainPage as MainPage).CurrentPage) as NavigationPage).PopToRootAsync();
        }

        public override Task OpenPointCarList(LoadingPointViewModel viewModel)
        {
            return Task.CompletedTask;
        }
    }
}
