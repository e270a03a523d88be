// Stand-in for Unity's WWW and WWWForm: a real HTTP GET, or a POST of the form, through
// HttpClient, so the proxy setting (http_proxy, or HttpClient.DefaultProxy) decides where it goes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    public class WWW : IDisposable
    {
        readonly Task request;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            request = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                // A request that runs longer than ten seconds fails, and error is set to the
                // exception's message. Unity's WWW has no such limit.
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone { get { return request.IsCompleted; } }

        /// <summary>Null when the request succeeded.</summary>
        public string error { get { return failure; } }

        public byte[] bytes { get { return body; } }

        public string text { get { return Encoding.UTF8.GetString(body); } }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(body); }

        /// <summary>
        /// This does nothing here. Unity's Dispose aborts a request that is still running and frees
        /// its resources.
        /// </summary>
        public void Dispose() { }
    }
}
