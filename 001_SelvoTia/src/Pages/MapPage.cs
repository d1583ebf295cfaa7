/*
 * Shows a map whose colours follow the app's requested theme and hands the map control to the base
 * page. Taps and swipes on the sheet change the view model's country-list state. Other handlers
 * push the country list or an add-car page, or pop this page. Leaving the page resets the status
 * bar colour.
 */
using SelvoTia.Composition;
using SelvoTia.Resources;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;
using Microsoft.Maui.Graphics;

namespace SelvoTia.Pages
{
    public partial class MapPage : BaseMapPage
    {
        /// <summary>
        /// Each read builds a new page on the same view model, so every push gets a fresh instance
        /// that shares its state with this page.
        /// </summary>
        public override Page CountryListPage => new CountryListPage(_vm);
        public override MapTheme Theme
        {
            get
            {
                // RequestedTheme follows the phone when the user set none; Unspecified gets the
                // light map, as the page's AppThemeBindings do.
                return Application.Current.RequestedTheme switch
                {
                    AppTheme.Dark => new MapTheme(Color.FromArgb("#FFCD00"),
                        Color.FromArgb("#E6E3E6"), Color.FromArgb("#E6E3E6"), Color.FromArgb("#0C205C"),
                        Color.FromArgb("#f7f7f5"), Colors.Black),
                    _ => new MapTheme(Color.FromArgb("#222222"),
                        Color.FromArgb("#1A1A1A"), Color.FromArgb("#1A1A1A"), Color.FromArgb("#3e3e3e"),
                        Colors.Black, Colors.Gray)
                };
            }
        }
        public MapPage()
        {
            InitializeComponent();
            // The map control comes from the XAML, so Init must run after InitializeComponent has
            // created it.
            Init(map);
            (Application.Current.MainPage as MainPage).IsHide = true;
            OpenAddCarPage += async (info) => 
            {
                // Errors from building or pushing the add-car page are caught here and shown as an
                // alert, rather than escaping the async handler.
                try
                {
                    await Navigation.PushAsync(new ComplexAddCarPage(info));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Error", ex.Message, "Ok");
                }
            };
        }
        /// <summary>
        /// Tapping the sheet opens or closes the country list.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            // Only Expanded collapses to Default; every other state, Default included, expands.
            _vm.CurrentListState = _vm.CurrentListState == CountriesListState.Expanded
                ? CountriesListState.Default
                : CountriesListState.Expanded;
        }

        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // Sets a fixed state instead of toggling, so repeated swipes leave the list expanded.
            _vm.CurrentListState = CountriesListState.Expanded;
        }

        private void SwipeGestureRecognizer_Swiped_1(object sender, SwipedEventArgs e)
        {
            // Like the other swipe, this always lands in Default whatever the current state is.
            _vm.CurrentListState = CountriesListState.Default;
        }

        /// <summary>
        /// The limits or a country row open the country list, where the maxima can be changed.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, TappedEventArgs e)
        {
            await Navigation.PushAsync(CountryListPage);
        }

        private async void nextButton_Clicked(object sender, EventArgs e)
        {
            await Continue();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // The status bar colour is restored before the base page's own disappearing handling
            // runs.
            App.UpdateStatusBarColor();
            base.OnDisappearing();
        }
    }
}
