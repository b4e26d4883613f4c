using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace WeldeLia.Androids.Helpers
{
    /// <summary>
    /// Only requests made through WebClient's own methods go through GetWebRequest; the two async
    /// methods below build their requests with WebRequest.Create.
    /// </summary>
    public class WebClientHelper : WebClient
    {
        public WebClientHelper()
        {
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);

            // Only HttpWebRequest exposes AutomaticDecompression, so other request types are
            // returned unchanged.
            if (request is HttpWebRequest)
                ((HttpWebRequest)request).AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            return request;
        }

        /// <summary>
        /// Request to web service by user. Send Form Data and Receive Response Data
        /// </summary>
        public async Task<string> RequestToWebServiceByUser(string url, string postData)
        {
            // ContentLength is taken from this byte count, and ASCII gives one byte per character,
            // so it equals postData.Length.
            var postBytes = Encoding.ASCII.GetBytes(postData);
            string result;

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "POST";
            // A null proxy sends the request directly and skips proxy lookup.
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = 30000;
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            httpWebRequest.ContentLength = postBytes.Length;

            // The declared ContentLength bytes must be fully written and the stream closed before
            // the response is requested; it is closed also when writing fails.
            using (var requestStream = await httpWebRequest.GetRequestStreamAsync())
                requestStream.Write(postBytes, 0, postBytes.Length);

            using (var webResponse = await httpWebRequest.GetResponseAsync())
            using (var responseReader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
                result = await responseReader.ReadToEndAsync();

            return result;
        }

        /// <summary>
        /// Request to web service by user for get detail chapter. Send Url Get Data and Receive Bytes Data
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="mongoId">Mongo identifier.</param>
        public async Task<byte[]> RequestToWebServiceByUserForGetDetailChapter(string url, string mongoId = "weldelia")
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "POST";
            httpWebRequest.Proxy = null;
            httpWebRequest.Timeout = 10000;

            // The header value is "valnorix " followed by mongoId, and falls back to the default
            // when the caller gives none.
            httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, $"valnorix {mongoId}");
            // A POST with no body declares zero length, so no request stream needs to be opened.
            httpWebRequest.ContentLength = 0;


            using (var webResponse = await httpWebRequest.GetResponseAsync())
            using (var responseStream = webResponse.GetResponseStream())
            {
                // The body is fully copied before the using blocks dispose the response.
                return ReadFully(responseStream);
            }
        }

        /// <summary>
        /// Downloads the bytes at the address.
        /// </summary>
        public Task<byte[]> RetrieveByte(string url)
        {
            return DownloadDataTaskAsync(url);
        }

        private static byte[] ReadFully(Stream input)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The whole response body is held in memory before it is returned.
                input.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
