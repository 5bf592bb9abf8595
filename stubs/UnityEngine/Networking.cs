// Stand-in for Unity's web requests: fetched with HttpClient, done when sent.
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : System.IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly string _url;

        public UnityWebRequest(string url)
        {
            _url = url;
        }

        public DownloadHandler downloadHandler;
        public bool isDone;
        public float downloadProgress => isDone ? 1 : 0;
        public bool isHttpError;
        public bool isNetworkError;
        public string error;

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url) { downloadHandler = new DownloadHandler() };

        /// <summary>
        /// Blocks until the whole response is read, so isDone is true on return; Unity's
        /// SendWebRequest returns at once and the request finishes over later frames.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            try
            {
                using var response = Client.Send(new HttpRequestMessage(HttpMethod.Get, _url));
                isHttpError = (int)response.StatusCode >= 400;
                error = isHttpError ? response.ReasonPhrase : null;
                downloadHandler?.Receive(response.Content.ReadAsByteArrayAsync().Result);
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return new AsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; private set; }

        internal virtual void Receive(byte[] data) => text = Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string _path;

        public DownloadHandlerFile(string path)
        {
            _path = path;
        }

        internal override void Receive(byte[] data) => File.WriteAllBytes(_path, data);
    }
}
