// Stand-in for Plugin.Firebase's IFirebaseCloudMessaging (package Plugin.Firebase), written for SelvoTia.
using Plugin.Firebase.CloudMessaging.EventArgs;

namespace Plugin.Firebase.CloudMessaging;

/// <summary>The phone's push service.</summary>
public interface IFirebaseCloudMessaging
{
    event EventHandler<FCMNotificationReceivedEventArgs> NotificationReceived;

    event EventHandler<FCMTokenChangedEventArgs> TokenChanged;

    event EventHandler<FCMErrorEventArgs> Error;

    /// <summary>Completes when pushes can be received here; otherwise throws.</summary>
    Task CheckIfValidAsync();

    /// <summary>The token that addresses pushes to this installation.</summary>
    Task<string> GetTokenAsync();

    /// <summary>Hands a push to the app, as the phone does when one arrives (called by the host).</summary>
    void Deliver(FCMNotification notification);
}
