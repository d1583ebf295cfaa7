// Stand-in for Plugin.Firebase's CrossFirebaseCloudMessaging (package Plugin.Firebase), written for SelvoTia.
using Plugin.Firebase.CloudMessaging.EventArgs;

namespace Plugin.Firebase.CloudMessaging;

public static class CrossFirebaseCloudMessaging
{
    static readonly Lazy<IFirebaseCloudMessaging> current = new(() => new LocalCloudMessaging());

    public static IFirebaseCloudMessaging Current => current.Value;

    /// <summary>
    /// There is no push server here: the token is made once per process, and a push reaches the
    /// app only when the host calls <see cref="Deliver"/>.
    /// </summary>
    sealed class LocalCloudMessaging : IFirebaseCloudMessaging
    {
        readonly string token = Guid.NewGuid().ToString("N");

        public event EventHandler<FCMNotificationReceivedEventArgs> NotificationReceived;

        // The token never changes and nothing here can fail, so these two are never raised.
        public event EventHandler<FCMTokenChangedEventArgs> TokenChanged { add { } remove { } }
        public event EventHandler<FCMErrorEventArgs> Error { add { } remove { } }

        public Task CheckIfValidAsync() => Task.CompletedTask;

        public Task<string> GetTokenAsync() => Task.FromResult(token);

        public void Deliver(FCMNotification notification)
        {
            ArgumentNullException.ThrowIfNull(notification);
            NotificationReceived?.Invoke(this, new FCMNotificationReceivedEventArgs(notification));
        }
    }
}
