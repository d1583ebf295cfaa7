// Stand-in for Plugin.Firebase's cloud-messaging event data (package Plugin.Firebase), written for SelvoTia.
namespace Plugin.Firebase.CloudMessaging.EventArgs;

/// <summary>
/// Each class holds the one value its constructor is given.
/// </summary>
public class FCMNotificationReceivedEventArgs : System.EventArgs
{
    public FCMNotificationReceivedEventArgs(FCMNotification notification) => Notification = notification;

    public FCMNotification Notification { get; }
}

public class FCMTokenChangedEventArgs : System.EventArgs
{
    public FCMTokenChangedEventArgs(string token) => Token = token;

    public string Token { get; }
}

public class FCMErrorEventArgs : System.EventArgs
{
    public FCMErrorEventArgs(string message) => Message = message;

    public string Message { get; }
}
