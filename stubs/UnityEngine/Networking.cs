// Stand-in for UnityEngine.Networking (Unity's web requests): a real HTTP GET through .NET's HttpClient
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    // The request runs on the thread pool; its result is taken over on the engine's frame tick, so
    // isDone and the fields change on the main thread only.
    public class UnityWebRequest
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        string url;
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task<HttpResponseMessage> send = s_Client.GetAsync(url);
            Task<string> body = send.ContinueWith(t => t.Result.Content.ReadAsStringAsync().Result);
            Action<float, float> poll = null;
            poll = (dt, unscaledDt) =>
            {
                if (!body.IsCompleted) return;
                Engine.FrameTick -= poll;
                if (body.IsFaulted)
                {
                    isNetworkError = true;
                    error = body.Exception.GetBaseException().Message;
                }
                else
                {
                    downloadHandler.text = body.Result;
                    if (!send.Result.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)send.Result.StatusCode + " " + send.Result.ReasonPhrase;
                }
                op.Complete();
            };
            Engine.FrameTick += poll;
            return op;
        }
    }
}
