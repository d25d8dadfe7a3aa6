/*
 * Wraps an HttpClient whose handler keeps a cookie container, so a sign-in carries over to later
 * requests. Every call blocks on .Result and passes through Read, which records the status and
 * final path and returns the HTML-decoded body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;

namespace CMSCustomer.Tests
{
    // A browser's part: cookies kept, redirects followed, forms and files posted.
    public class Browser
    {
        readonly HttpClient client;
        /// <summary>
        /// Status and Url describe the last response. Url is the path after any redirects, for
        /// example "/Admin/Login" when a signed-out request is sent there.
        /// </summary>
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
            // nameValues alternates names and values, and an odd count throws
            // IndexOutOfRangeException. A name may repeat, as with two Is_Active values.
            for (int i = 0; i < nameValues.Length; i += 2) fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            return Read(client.PostAsync(path, new FormUrlEncodedContent(fields)).Result);
        }

        // Posts a multipart form as a browser writes it (UTF-8 names, a type from the file name, an empty name for an empty file input).
        // files: field name, file name, text content, in threes
        public string Upload(string path, string[] nameValues, params string[] files)
        {
            string boundary = "----form" + Guid.NewGuid().ToString("N");
            var body = new StringBuilder();
            for (int i = 0; i < nameValues.Length; i += 2)
                body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + nameValues[i] + "\"\r\n\r\n" + nameValues[i + 1] + "\r\n");
            for (int i = 0; i < files.Length; i += 3)
                body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + files[i] + "\"; filename=\"" + files[i + 1] + "\"\r\nContent-Type: "
                    + (files[i + 1] == "" ? "application/octet-stream" : MimeMapping.GetMimeMapping(files[i + 1])) + "\r\n\r\n" + files[i + 2] + "\r\n");
            var content = new ByteArrayContent(Encoding.UTF8.GetBytes(body.Append("--" + boundary + "--\r\n").ToString()));
            content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data; boundary=" + boundary);
            return Read(client.PostAsync(path, content).Result);
        }

        string Read(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Url = response.RequestMessage.RequestUri.AbsolutePath;
            // The body is HTML-decoded so tests can match Vietnamese text or markup literally; for
            // example, "&amp;amp;" in the response becomes "&amp;".
            return WebUtility.HtmlDecode(response.Content.ReadAsStringAsync().Result);
        }
    }
}
