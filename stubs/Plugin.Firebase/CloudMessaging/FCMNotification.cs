// Stand-in for Plugin.Firebase's FCMNotification (package Plugin.Firebase), written for SelvoTia.
namespace Plugin.Firebase.CloudMessaging;

/// <summary>A push message as the phone received it.</summary>
public class FCMNotification
{
    public FCMNotification(string title = null, string body = null, IDictionary<string, string> data = null)
    {
        Title = title;
        Body = body;
        Data = data ?? new Dictionary<string, string>();
    }

    public string Title { get; }

    public string Body { get; }

    public IDictionary<string, string> Data { get; }
}
