using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Repositories;
using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.Services
{
    /// <summary>The modifications of the local reference data, read once and kept until loaded again.</summary>
    public class ModificationsService(ReferenceRepository repository) : IModificationsService
    {
        ModificationModel[] _modifications;

        public async Task LoadModifications() => _modifications = await repository.GetModifications();

        public async Task<ModificationModel[]> GetModifications()
        {
            // An empty read (before the reference data was downloaded) is not kept.
            if (_modifications == null || _modifications.Length == 0)
                await LoadModifications();
            return _modifications;
        }
    }
}
