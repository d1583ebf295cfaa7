using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.ViewModels;

namespace SharedMauiLibrary.BasePages
{
    /// <summary>
    /// Base of the page that adds cars to a new loading: its view model is built from the route
    /// and limits the map hands over.
    /// </summary>
    public class BaseComplexAddCarPage : ContentPage
    {
        protected readonly ComplexAddPageViewModel _vm;

        public BaseComplexAddCarPage(NewLoadingDto info)
        {
            BindingContext = _vm = new ComplexAddPageViewModel(info);
        }
    }
}
