using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace CMSCustomer.Tests
{
    // A browser's part: cookies kept, redirects followed, forms and files posted.
    public class Browser
    {
        readonly HttpClient client;
        public HttpStatusCode Status;
        public string Url;

        public Browser(string baseUrl)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(baseUrl) };
        }

        public string Get(string path)
        {
            return Read(client.GetAsync(path).Result);
        }

        public string Post(string path, params string[] nameValues)
        {
            var fields = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < nameValues.Length; i += 2) fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            return Read(client.PostAsync(path, new FormUrlEncodedContent(fields)).Result);
        }

        // files: field name, file name, text content, in threes
        public string Upload(string path, string[] nameValues, params object[] files)
        {
            var content = new MultipartFormDataContent();
            for (int i = 0; i < nameValues.Length; i += 2) content.Add(new StringContent(nameValues[i + 1], Encoding.UTF8), nameValues[i]);
            for (int i = 0; i < files.Length; i += 3)
            {
                // an empty file name is what a browser sends for a file input left empty
                var part = new ByteArrayContent(Encoding.UTF8.GetBytes((string)files[i + 2]));
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + files[i] + "\"", FileName = "\"" + files[i + 1] + "\"" };
                content.Add(part);
            }
            return Read(client.PostAsync(path, content).Result);
        }

        string Read(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Url = response.RequestMessage.RequestUri.AbsolutePath;
            return WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
        }
    }
}
