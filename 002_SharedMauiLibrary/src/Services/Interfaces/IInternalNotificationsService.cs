/*
 * Declares in-app feedback: a snackbar with one action button, a toast message, and a settable
 * foreground flag.
 */
namespace SharedMauiLibrary.Services.Interfaces
{
    public interface IInternalNotificationsService
    {
        Task ShowNotificationSnackbar(string text, string actionButtonText, Action action, IView upper = null);
        Task ShowToast(string message);
        bool IsInForeground { get; set; }
    }

}
