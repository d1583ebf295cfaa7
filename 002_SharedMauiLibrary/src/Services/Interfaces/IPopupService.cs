/*
 * Declares popup dialogs: a plain alert, a list popup bound to a ComplexAddPageViewModel, a yes/no
 * question answered as a bool, and a language picker.
 */
using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.ViewModels;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface IPopupService
    {
        Task DisplayAlertCostom(string title, string message = null, string ok = "Ok");
        Task DisplayListPopup(ComplexAddPageViewModel vm, string title, string[] items, string ok);
        Task<bool> DisplayYesNOPopup(string title, string message, string no = "No", string yes = "Yes");
        Task SelectLanguage();
    }
}
