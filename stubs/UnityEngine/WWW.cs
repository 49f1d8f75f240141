// Stand-in for Unity's UnityEngine.WWW (engine not available here).
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Downloads a URL (http, https, or file) in the background; a coroutine that yields it goes on
    // once it is done.
    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly System.Threading.Tasks.Task download;
        private byte[] data;
        private string failure;

        public WWW(string url)
        {
            download = System.Threading.Tasks.Task.Run(delegate { return Fetch(url); });
        }

        private async System.Threading.Tasks.Task Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://", System.StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(new System.Uri(url).LocalPath);
                    return;
                }
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    data = await response.Content.ReadAsByteArrayAsync();
                }
            }
            catch (System.Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        // Null while downloading and after a success.
        public string error
        {
            get { return isDone ? failure : null; }
        }

        public byte[] bytes
        {
            get { return isDone && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes); }
        }

        // The downloaded image as a texture of its size (pixels not decoded: see Texture2D).
        public Texture2D texture
        {
            get { return Texture2D.FromImageFile(bytes); }
        }
    }
}
