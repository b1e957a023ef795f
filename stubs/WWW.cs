// Stand-in for the Unity engine's WWW download: not the engine itself. It fetches its URL with the
// framework's HTTP client, or reads a local file. WWW_MAP (PREFIX=TARGET) rewrites a URL that
// starts with PREFIX onto TARGET, a folder or a URL on this machine, so that a replacement server
// can stand where the game's own address points.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> fetch;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            string target = Map(url);
            fetch = target.StartsWith("http://") || target.StartsWith("https://")
                ? client.GetByteArrayAsync(target)
                : Task.Run(() => File.ReadAllBytes(target.StartsWith("file://") ? target.Substring(7) : target));
        }

        public static string Map(string url)
        {
            var map = Environment.GetEnvironmentVariable("WWW_MAP");
            int split = map?.IndexOf('=') ?? -1;
            if (split <= 0) return url;
            string prefix = map.Substring(0, split), target = map.Substring(split + 1);
            if (!url.StartsWith(prefix)) return url;
            string rest = url.Substring(prefix.Length);
            if (target.StartsWith("http://") || target.StartsWith("https://")) return target + rest;
            return Path.Combine(target, rest.TrimStart('/'));
        }

        /// <summary>A coroutine that yields this waits here until the fetch has ended.</summary>
        internal void Wait()
        {
            try { fetch.Wait(TimeSpan.FromSeconds(15)); } catch (AggregateException) { }
        }

        public bool isDone => fetch.IsCompleted;

        public string error
        {
            get
            {
                if (!fetch.IsCompleted) return null;
                if (fetch.IsFaulted) return fetch.Exception.InnerException?.Message ?? "fetch failed";
                return fetch.IsCanceled ? "fetch timed out" : null;
            }
        }

        public byte[] bytes => fetch.IsCompletedSuccessfully ? fetch.Result : new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D(Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url));
    }
}
