// Stand-in for UnityEngine online services: Social (never signed in: there is no account here) with UnityEngine.SocialPlatforms.ILocalUser, and WWW (file:// links from disk, http(s):// links with HttpClient, WAV data as audio clips).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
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
    }

    /// <summary>
    /// A request for the link: a file:// link is read from disk at once, an http:// or https:// link with HttpClient
    /// in the background. isDone once the bytes are in or the request failed; error is why it failed.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();

        readonly Task<byte[]> m_Load;

        public WWW(string url)
        {
            this.url = url;
            m_Load = Load(url);
        }

        static async Task<byte[]> Load(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return File.ReadAllBytes(new Uri(url).LocalPath);
            }
            return await s_Http.GetByteArrayAsync(url);
        }

        public string url { get; }
        public bool isDone => m_Load.IsCompleted;
        public string error => m_Load.IsFaulted ? m_Load.Exception.InnerException.Message : null;

        /// <summary>
        /// The clip of the WAV data: channels, rate and sample frames from its "fmt " and "data" chunks. None (null,
        /// with a log line saying why) while not done, after an error, or for data that is not WAV.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD)
        {
            if (!isDone || error != null)
            {
                Debug.Log("WWW: no audio clip from " + url + ": " + (error ?? "not done"));
                return null;
            }
            byte[] b = m_Load.Result;
            int channels = 0;
            int rate = 0;
            int blockAlign = 0;
            if (b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE")
            {
                long at = 12;
                while (at + 8 <= b.Length)
                {
                    string id = Encoding.ASCII.GetString(b, (int)at, 4);
                    uint size = BitConverter.ToUInt32(b, (int)at + 4);
                    if (id == "fmt " && at + 22 <= b.Length)
                    {
                        channels = BitConverter.ToInt16(b, (int)at + 10);
                        rate = BitConverter.ToInt32(b, (int)at + 12);
                        blockAlign = BitConverter.ToInt16(b, (int)at + 20);
                    }
                    else if (id == "data" && blockAlign > 0)
                    {
                        AudioClip clip = AudioClip.Create("", (int)(size / blockAlign), channels, rate, false);
                        Debug.Log("WWW: audio clip of " + clip.length + " s (" + channels + " channels, " + rate + " Hz) from " + url);
                        return clip;
                    }
                    at += 8 + size + (size & 1);
                }
            }
            Debug.Log("WWW: no audio clip from " + url + ": not WAV data");
            return null;
        }

        public void Dispose() { }
    }
}
