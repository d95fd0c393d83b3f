// Stand-in for the Firebase Unity SDK: the Firebase, .RemoteConfig, .Analytics and .Messaging namespaces (the game only imports them).
namespace Firebase
{
    /// <summary>Nothing of the SDK is called by the game; these types make the namespaces exist.</summary>
    public sealed class FirebaseApp
    {
    }
}

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
    }
}

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
    }
}
