// Stand-in for the Unity engine's WWW and WWWForm: a real url-encoded HTTP POST.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = Post(url, postData, headers);
        }

        static async Task<string> Post(string url, byte[] postData, Dictionary<string, string> headers)
        {
            // Any failure, a timeout included, gives an empty body and no error here, unlike
            // Unity's WWW, which reports a failed request in its error property.
            try
            {
                var content = new ByteArrayContent(postData);
                foreach (KeyValuePair<string, string> header in headers) content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                HttpResponseMessage reply = await client.PostAsync(url, content);
                return await reply.Content.ReadAsStringAsync();
            }
            catch (Exception) { return ""; }
        }

        /// <summary>The reply body; empty while in flight or when the request failed.</summary>
        public string text => request.IsCompleted ? request.Result : "";
        internal void Wait() => request.Wait();
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }
}
