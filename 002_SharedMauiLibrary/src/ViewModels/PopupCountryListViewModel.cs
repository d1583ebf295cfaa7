using SharedMauiLibrary.AppLogic.Models;

namespace SharedMauiLibrary.ViewModels
{
    /// <summary>
    /// The rows of the phone-country popup.
    /// </summary>
    public class PopupCountryListViewModel
    {
        public IEnumerable<CountryFlagModel> Countries { get; }

        public PopupCountryListViewModel(IEnumerable<CountryFlagModel> countries)
        {
            Countries = countries;
        }
    }
}
