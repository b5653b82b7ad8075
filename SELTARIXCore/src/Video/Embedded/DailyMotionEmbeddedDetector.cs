/*
 * Downloads a web page and collects Dailymotion video page links from its HTML, along with the
 * page title. ProcessUrl fetches the page through GetData and searches for iframe sources first.
 * It looks for embed sources only when no iframe matches. Each match is rewritten into a video URL
 * and appended to _links. This class never clears that list, so links from repeated ProcessUrl
 * calls accumulate.
 */
using System.Collections.Generic;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;
using System.Text.RegularExpressions;

namespace SELTARIX.Core.Video.Embedded
{
    internal class DailyMotionEmbeddedDetector : IEmbeddedDetector
    {
        private string GetData(ResourceLocation rl)
        {
            HttpHelper http = new HttpHelper();
            return http.GetData(rl, 35000, USERAGENTS.Default, false);
        }

        readonly List<string> _links = new List<string>();

        public List<string> Links
        {
            get
            {
                return _links;
            }
        }

        public string Title { get; private set; }

        public void ProcessUrl(string url)
        {
            string htmlPageText = GetData(new ResourceLocation(url));

            MatchCollection m = Regex.Matches(htmlPageText,
              "<iframe.*?src=[\"\'](http://www.dailymotion.com/.+?)[\"\']",
              RegexOptions.Singleline);
            // Iframe matches take precedence, so a page with both kinds of tag yields only its
            // iframe links.
            if (m.Count > 0)
                ProcessEmbeddedIFrameMatches(m);
            else
            {
                m = Regex.Matches(htmlPageText,
                "(<embed.*?src=[\"\'](http://www.dailymotion.com/.+?)[\"\'])",
                RegexOptions.Singleline);
                if (m.Count > 0)
                    ProcessEmbeddedEmbedMatches(m);
            }

            // The title is read whether or not any video link was found.
            Title = GetTitle(htmlPageText);
        }

        string GetTitle(string pageData)
        {
            return pageData.JustAfter("<title>", "</title>");
        }

        /// <summary>
        /// The embed pattern wraps the whole tag in group 1, so the value is the full tag text
        /// rather than only the src.
        /// </summary>
        void ProcessEmbeddedEmbedMatches(MatchCollection flashObjectMatches)
        {
            foreach (Match flashObjectMatch in flashObjectMatches)
            {
                var value = flashObjectMatch.Groups[1].ToString();
                _links.Add("http://www.dailymotion.com/video/" + value.JustAfter("swf/", "&"));
            }
        }

        void ProcessEmbeddedIFrameMatches(MatchCollection flashObjectMatches)
        {
            foreach (Match flashObjectMatch in flashObjectMatches)
            {
                var value = flashObjectMatch.Groups[1].ToString();
                _links.Add("http://www.dailymotion.com/video/" + value.Substring(value.LastIndexOf('/') + 1));
            }
        }
    }
}
