// Stand-in for the VideoPlex service of the program's maker (api.seltarix.com), as far as the core
// calls it: it deciphers a YouTube signature by running the player JavaScript it is given with Jint.
// Given the player's URL instead, it first reads that URL through the stand-in's file rules.
// Not part of the product.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;
using Jint;

namespace StandIn
{
    public class VideoPlexHandler
    {
        public const string HOST = "api.seltarix.com";

        private readonly StandInServer _server;

        public VideoPlexHandler(StandInServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Answers a form of signature and player (the JavaScript or its URL) with {"signature": …},
        /// or with an APIException-shaped error.
        /// </summary>
        public StandInResponse Answer(StandInRequest request)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(request.Body));
            string player = form["player"] ?? string.Empty;
            Uri url;
            if (Uri.TryCreate(player, UriKind.Absolute, out url) && (url.Scheme == "http" || url.Scheme == "https"))
            {
                string file = _server.FindFile(url.Host, url.PathAndQuery);
                if (file == null)
                {
                    return Json(404, new { error = "player not found: " + player, service = "VideoPlex" });
                }
                player = File.ReadAllText(file);
            }

            try
            {
                string signature = Decipher(form["signature"] ?? string.Empty, player);
                if (signature == null)
                {
                    return Json(400, new { error = "no signature function in the player", service = "VideoPlex" });
                }
                return Json(200, new { signature });
            }
            catch (Exception e)
            {
                return Json(500, new { error = e.Message, service = "VideoPlex" });
            }
        }

        /// <summary>
        /// Finds the function that splits the signature (NAME=function(a){a=a.split("");…;return
        /// a.join("")}) and the helper object whose steps it calls, runs both and calls the function.
        /// Null when the player has neither.
        /// </summary>
        private static string Decipher(string signature, string js)
        {
            Match function = Regex.Match(js, @"(?<name>[\w$]+)=function\((?<a>[\w$]+)\)\{\k<a>=\k<a>\.split\(""""\);[^}]*?return \k<a>\.join\(""""\)\}");
            Match step = Regex.Match(function.Value, @";\s*(?<helper>[\w$]+)\.[\w$]+\(");
            Match helper = Regex.Match(js, @"var " + Regex.Escape(step.Groups["helper"].Value) + @"=\{.*?\}\};", RegexOptions.Singleline);
            if (!function.Success || !step.Success || !helper.Success)
            {
                return null;
            }

            var engine = new Engine();
            engine.Execute(helper.Value);
            engine.Execute("var " + function.Value + ";");
            return engine.Invoke(function.Groups["name"].Value, signature).AsString();
        }

        private static StandInResponse Json(int status, object body)
        {
            return new StandInResponse { Status = status, ContentType = "application/json; charset=utf-8", Body = JsonSerializer.SerializeToUtf8Bytes(body) };
        }
    }
}
