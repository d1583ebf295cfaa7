using SelvoTia.Composition;
using SelvoTia.Resources;
using SharedMauiLibrary.BasePages;
using SharedMauiLibrary.Resources.Localization;
using SharedMauiLibrary.ViewModels;
using Microsoft.Maui.Graphics;

namespace SelvoTia.Pages
{
    public partial class MapPage : BaseMapPage
    {
        /// <summary>
        /// A new CountryListPage is built on every read, and each one shares this page's _vm.
        /// </summary>
        public override Page CountryListPage => new CountryListPage(_vm);
        public override MapTheme Theme
        {
            get
            {
                // This switch has no default arm, so an Unspecified theme throws
                // SwitchExpressionException whenever the map is themed.
                return Application.Current.UserAppTheme switch
                {
                    AppTheme.Dark => new MapTheme(Color.FromArgb("#FFCD00"),
                        Color.FromArgb("#E6E3E6"), Color.FromArgb("#E6E3E6"), Color.FromArgb("#0C205C"),
                        Color.FromArgb("#f7f7f5"), Colors.Black),
                    AppTheme.Light => new MapTheme(Color.FromArgb("#222222"),
                        Color.FromArgb("#1A1A1A"), Color.FromArgb("#1A1A1A"), Color.FromArgb("#3e3e3e"),
                        Colors.Black, Colors.Gray)
                };
            }
        }
        public MapPage()
        {
            InitializeComponent();
            // Init runs after InitializeComponent, because map is only assigned once the XAML has
            // loaded.
            Init(map);
            (Application.Current.MainPage as MainPage).IsHide = true;
            // Any exception from building or pushing ComplexAddCarPage is shown as an alert, so it
            // never escapes the async handler.
            OpenAddCarPage += async (info) => 
            {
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
        protected override void OnDisappearing()
        {
            // The status bar is reset before leaving, since the StatusBarBehavior recolours it for
            // this page.
            App.UpdateStatusBarColor();
            base.OnDisappearing();
        }
    }
}
