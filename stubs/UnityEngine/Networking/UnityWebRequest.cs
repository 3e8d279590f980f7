// Stand-in for UnityEngine.Networking's UnityWebRequest, DownloadHandler and
// UnityWebRequestAsyncOperation (the engine is not rebuilt here): requests go through .NET's HttpClient.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient client = new HttpClient();
        HttpRequestMessage message;

        public bool isNetworkError { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { message = new HttpRequestMessage(HttpMethod.Get, uri) };
        }

        public void SetRequestHeader(string name, string value)
        {
            message.Headers.TryAddWithoutValidation(name, value);
        }

        // The operation turns done once the whole answer is in; a transport failure sets
        // isNetworkError and error, an HTTP error status only responseCode.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.SendAsync(message))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                    isNetworkError = true;
                }
                op.progress = 1f;
                op.isDone = true;
            });
            return op;
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
