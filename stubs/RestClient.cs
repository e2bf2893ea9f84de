// REPLACEMENT for "RestClient for Unity" (not its code): Get and Put really send the HTTP request
// (HttpClient) and (de)serialize with JsonUtility. As in the real client each request runs as a
// coroutine, so its promise settles on a later frame. FIREBASE_DATABASE_EMULATOR_HOST (host:port),
// when set, sends every request to that local database, keeping its path. A request that gets no
// answer or a non-2xx answer rejects with a RequestException that says which; a JSON error rejects
// with JsonUtility's ArgumentException.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using RSG;
using UnityEngine;

namespace Proyecto26
{
    public static class RestClient
    {
        private static readonly HttpClient http = new HttpClient();
        private static MonoBehaviour runner;

        public static IPromise<T> Get<T>(string url) => Send<T>(HttpMethod.Get, url, null);

        public static IPromise<T> Put<T>(string url, object body) => Send<T>(HttpMethod.Put, url, body);

        private static IPromise<T> Send<T>(HttpMethod method, string url, object body)
        {
            var promise = new Promise<T>();
            var request = new HttpRequestMessage(method, Address(url));
            if (body != null) request.Content = new StringContent(JsonUtility.ToJson(body), Encoding.UTF8, "application/json");
            var answer = Task.Run(async () =>
            {
                HttpResponseMessage response;
                try { response = await http.SendAsync(request); }
                catch (Exception e) { throw new RequestException(e.Message, false, true); }
                using (response)
                {
                    string text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        throw new RequestException("HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase + ": " + text, true, false);
                    return text;
                }
            });
            if (runner == null)
            {
                var go = new GameObject("RestClient");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<MonoBehaviour>();
            }
            runner.StartCoroutine(Await(answer, promise));
            return promise;
        }

        private static IEnumerator Await<T>(Task<string> answer, Promise<T> promise)
        {
            yield return new WaitUntil(() => answer.IsCompleted);
            if (answer.IsFaulted) { promise.Reject(answer.Exception.GetBaseException()); yield break; }
            T result;
            try { result = JsonUtility.FromJson<T>(answer.Result); }
            catch (Exception e) { promise.Reject(e); yield break; }
            promise.Resolve(result);
        }

        private static string Address(string url)
        {
            string host = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST");
            if (string.IsNullOrEmpty(host)) return url;
            var uri = new Uri(url);
            return "http://" + host + uri.PathAndQuery;
        }
    }

    public class RequestException : Exception
    {
        public RequestException(string message, bool isHttpError, bool isNetworkError) : base(message)
        {
            IsHttpError = isHttpError;
            IsNetworkError = isNetworkError;
        }

        public bool IsHttpError { get; }
        public bool IsNetworkError { get; }
    }
}
