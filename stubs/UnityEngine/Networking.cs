// Stand-in for Unity's web requests (UnityEngine.Networking): fetches its URL over HTTP with HttpClient and is done
// before SendWebRequest returns.
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly string _url;

        public UnityWebRequest(string url)
        {
            _url = url;
        }

        public DownloadHandler downloadHandler { get; set; }
        public bool isDone { get; private set; }
        public float downloadProgress => isDone ? 1 : 0;
        public bool isHttpError { get; private set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url) { downloadHandler = new DownloadHandler() };
        }

        public AsyncOperation SendWebRequest()
        {
            try
            {
                using var response = Client.Send(new HttpRequestMessage(HttpMethod.Get, _url));
                isHttpError = (int)response.StatusCode >= 400;
                error = isHttpError ? $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}" : null;
                downloadHandler?.Receive(response.Content.ReadAsStream());
            }
            catch (HttpRequestException e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return new AsyncOperation();
        }
    }

    public class DownloadHandler
    {
        private byte[] _data;

        public string text => Encoding.UTF8.GetString(_data);

        internal virtual void Receive(Stream body)
        {
            var buffer = new MemoryStream();
            body.CopyTo(buffer);
            _data = buffer.ToArray();
        }
    }

    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string _path;

        public DownloadHandlerFile(string path)
        {
            _path = path;
        }

        internal override void Receive(Stream body)
        {
            using var file = File.Create(_path);
            body.CopyTo(file);
        }
    }
}
