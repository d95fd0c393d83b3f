// Stand-in for UnityEngine online services: Social (never signed in: there is no account here) with UnityEngine.SocialPlatforms.ILocalUser, and WWW (no network here).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }

        static readonly LocalUser s_User = new LocalUser();

        public static ILocalUser localUser => s_User;

        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public static void ShowLeaderboardUI() { }
        public static void ShowAchievementsUI() { }
    }

    /// <summary>A request that is done at once with an error: there is no network here.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }

        public string url { get; }
        public bool isDone => true;
        public string error => "no network";

        public AudioClip GetAudioClip(bool threeD) => AudioClip.Create("", 0, 1, 44100, false);

        public void Dispose() { }
    }
}
