/*
 * Declares Firebase Cloud Messaging access: async initialization and token retrieval, plus events
 * for received notifications, token changes and validation errors.
 */
using Plugin.Firebase.CloudMessaging;
using Plugin.Firebase.CloudMessaging.EventArgs;

namespace SharedMauiLibrary.Services.Interfaces
{
    public interface INotificationService
    {
        event Action<FCMNotification> NotificationReceived;

        event Action<string> TokenChanged;
        event Action<FCMErrorEventArgs> OnValidationError;

        Task Initalize();
        Task<string> GetToken();
    }
}
