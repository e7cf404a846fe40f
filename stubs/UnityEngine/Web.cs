// A plain stand-in for the Unity engine: web requests handed on to HttpClient and JSON to System.Text.Json.
using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Objects to and from JSON, public fields included.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
        private static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// A GET request, made through HttpClient when sent.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string uri;

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(string uri)
        {
            this.uri = uri;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        /// <summary>Makes the request and returns it finished: Success on a 2xx answer, ProtocolError on any other, ConnectionError when none comes.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
                {
                    downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = string.Format("HTTP/{0} {1} {2}", response.Version, (int)response.StatusCode, response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The body of an answer.
    /// </summary>
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
