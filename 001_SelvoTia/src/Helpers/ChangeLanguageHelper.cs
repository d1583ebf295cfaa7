/*
 * Exposes an action that opens the language selection popup through the Mopups service.
 */
using SelvoTia.Composition.Popups;
using Mopups.Services;

namespace SelvoTia.Helpers
{
    public class ChangeLanguageHelper
    {
        public static Action ChangeLanguageAction
        {
            // Each get builds a new async delegate; invoking it as Action cannot await the push.
            get => async () =>
            {
                await MopupService.Instance.PushAsync(new SelectLanguagePopup());
            };
        }
    }
}
