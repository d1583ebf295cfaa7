/*
 * Connects the app to Firebase Cloud Messaging. Initalize checks that the service can be used,
 * then subscribes once to its notification, token and error events. Each notification is passed on
 * to NotificationReceived. If its data holds a whole-number loading id not already among the
 * dispatcher's loadings, that loading is fetched through the server service and
 * AppData.IsAdminLoadingPush is set. Every failure, from the check, the plugin or the fetch, goes
 * through ReportError, which logs it and raises OnValidationError.
 */
using Plugin.Firebase.CloudMessaging;
using Plugin.Firebase.CloudMessaging.EventArgs;
using SharedMauiLibrary.AppLogic.Enums;
using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.Services.Interfaces;
using SharedMauiLibrary.SettingsData;

namespace SharedMauiLibrary.Services.Admin
{
    /// <summary>
    /// Push notifications: a push carrying a loading id (the dispatcher sent that loading) fetches
    /// the loading and flags the push, so Home opens the archive where it shows as new.
    /// </summary>
    public class NotificationService(IServerService serverService, ILoadingService loadingService, ILogService logService) : INotificationService
    {
        public const string LOADING_ID_KEY = "loadingId";

        bool _isListening;

        public event Action<FCMNotification> NotificationReceived;
        public event Action<string> TokenChanged;
        public event Action<FCMErrorEventArgs> OnValidationError;

        static IFirebaseCloudMessaging Messaging => CrossFirebaseCloudMessaging.Current;

        /// <summary>Starts listening to the push service, once.</summary>
        public async Task Initalize()
        {
            if (_isListening)
                return;
            // Set before the await, so a second call made while the check runs returns at once; it
            // is reset on failure so a later call can try again.
            _isListening = true;
            try
            {
                await Messaging.CheckIfValidAsync();
            }
            catch (Exception ex)
            {
                _isListening = false;
                ReportError(new FCMErrorEventArgs(ex.Message));
                return;
            }
            Messaging.NotificationReceived += OnNotificationReceived;
            Messaging.TokenChanged += (s, e) => TokenChanged?.Invoke(e.Token);
            Messaging.Error += (s, e) => ReportError(e);
        }

        public Task<string> GetToken() => Messaging.GetTokenAsync();

        async void OnNotificationReceived(object sender, FCMNotificationReceivedEventArgs e)
        {
            NotificationReceived?.Invoke(e.Notification);
            // A push without the key, or with a value that is not an integer, stops after the
            // event: "12" fetches loading 12, "abc" does nothing more.
            if (!e.Notification.Data.TryGetValue(LOADING_ID_KEY, out var value) || !int.TryParse(value, out var loadingId))
                return;
            if (loadingService.GetAdminLoadingsId().Contains(loadingId))
                return;
            try
            {
                await serverService.GetAdminLoading(loadingId);
                // Set only once the fetch has succeeded; a failed fetch leaves the flag as it was.
                AppData.IsAdminLoadingPush = true;
            }
            catch (Exception ex)
            {
                ReportError(new FCMErrorEventArgs($"Loading {loadingId} not received: {ex.Message}"));
            }
        }

        void ReportError(FCMErrorEventArgs e)
        {
            logService.Log(new Log(nameof(NotificationService), e.Message, LogType.Error));
            OnValidationError?.Invoke(e);
        }
    }
}
