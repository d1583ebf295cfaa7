using SharedMauiLibrary.Services.Interfaces;

namespace SharedMauiLibrary.Services.Language
{
    /// <summary>Runs what the app set up to change the language (it opens the language popup).</summary>
    public class LanguageChangeSevice : ILanguageChangeSevice
    {
        public Action Action { get; set; }

        public void ChangeLanguage() => Action?.Invoke();
    }
}
