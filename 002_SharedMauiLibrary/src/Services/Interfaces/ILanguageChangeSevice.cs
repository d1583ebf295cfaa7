/*
 * Declares language switching through ChangeLanguage, with a settable Action delegate held
 * alongside it.
 */
namespace SharedMauiLibrary.Services.Interfaces
{
    public interface ILanguageChangeSevice
    {
        Action Action { get; set; }
        public void ChangeLanguage();
    }
}
