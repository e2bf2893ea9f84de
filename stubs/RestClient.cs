// REPLACEMENT for "RestClient for Unity" (not its code): Get and Put really send the HTTP request
// (HttpClient) and (de)serialize with JsonUtility. As in the real client each request runs as a
// coroutine, so its promise settles on a later frame. FIREBASE_DATABASE_EMULATOR_HOST (host:port),
// when set, sends every request to that local database, keeping its path.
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
                using (var response = await http.SendAsync(request))
                {
                    string text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException("HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase + ": " + text);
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
}
