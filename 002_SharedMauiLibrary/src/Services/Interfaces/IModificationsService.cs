/*
 * Declares modification handling: an async load step and async retrieval as a ModificationModel
 * array.
 */
using SharedMauiLibrary.AppLogic.Models;
namespace SharedMauiLibrary.Services.Interfaces
{
    public interface IModificationsService
    {
        Task LoadModifications();
        Task<ModificationModel[]> GetModifications();
    }
}
