using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace SELTARIX.Core.VideoPlex
{
    /// <summary>
    /// Calls the VideoPlex service with .NET's HTTP client, so the standard proxy setting applies.
    /// </summary>
    public class VideoPlexAPI
    {
        private const string API_URL = "https://api.seltarix.com/videoplex/v1/";

        private static readonly Lazy<HttpClient> _client = new Lazy<HttpClient>(() => new HttpClient());

        public VideoPlexAPI()
        {
        }

        /// <summary>
        /// Has the service decipher a YouTube signature with the player JavaScript, given as its text or
        /// its URL. Returns string.Empty when the service answers with an error.
        /// </summary>
        public string DecodeYouTubeSignature(string signature, string playerJsOrUrl)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>() {
                { "signature", signature },
                { "player", playerJsOrUrl },
            });

            using (var response = _client.Value.Send(new HttpRequestMessage(HttpMethod.Post, API_URL + "youtube/signature") { Content = form }))
            using (var reader = new StreamReader(response.Content.ReadAsStream()))
            {
                JObject reply = JObject.Parse(reader.ReadToEnd());
                if (!string.IsNullOrEmpty(reply.ToObject<APIException>().error))
                {
                    return string.Empty;
                }

                return (string)reply["signature"];
            }
        }
    }
}
