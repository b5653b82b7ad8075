using System.Collections.Generic;
using System.Text.RegularExpressions;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Embedded
{
    public class YouTubeEmbeddedDetector : IEmbeddedDetector
    {
        readonly List<string> _links = new List<string>();

        public List<string> Links
        {
            get { return _links; }
        }

        public string Title { get; private set; }

        public void ProcessUrl(string url)
        {
            var pageData = this.GetData(new SELTARIX.Core.Models.ResourceLocation(url));
            // Without Singleline, the tag must sit on one line. Group 1 holds the whole tag for
            // the URL search in ProcessEmbeddedMatches.
            var flashObjectMatches = Regex.Matches(pageData, @"(<.*?type=""application/x-shockwave-flash"".*?>)");
            if (flashObjectMatches.Count != 0)
            {
                ProcessEmbeddedMatches(flashObjectMatches);
            }
            else
            {
                // iFrame fallback
                flashObjectMatches = Regex.Matches(pageData, @"<iframe[\w\W]*?src="".*?(www.youtube.com/embed/.+?)""",
                                                                                                   RegexOptions.Singleline);
                if (flashObjectMatches.Count != 0)
                {
                    ProcessEmbeddedIFrameMatches(flashObjectMatches);
                }
            }

            this.Title = this.GetTitle(pageData);
        }

        private string GetData(SELTARIX.Core.Models.ResourceLocation rl)
        {
            var http = new HttpHelper();
            var html = http.GetData(rl, HttpTimeout: 35000, UA: USERAGENTS.Default);
            return html;
        }

        private void ProcessEmbeddedIFrameMatches(MatchCollection flashObjectMatches)
        {
            foreach (Match flashObjectMatch in flashObjectMatches)
            {
                _links.Add("http://www.youtube.com/watch?v=" + Regex.Match(flashObjectMatch.Groups[1].ToString(), @"([a-zA-Z0-9_-]{11})").Groups[1] + "");
            }
        }

        private void ProcessEmbeddedMatches(MatchCollection flashObjectMatches)
        {
            foreach (Match flashObjectMatch in flashObjectMatches)
            {
                // [^"]+ cannot cross a quote, so the capture is the single attribute value that
                // contains youtube.com/.
                Match embeddedUrl = Regex.Match(flashObjectMatch.Groups[1].ToString(), @"([^""]+youtube.com/.+?)""");

                // A flash tag with no YouTube URL adds nothing.
                if (embeddedUrl.Success)
                    _links.Add("http://www.youtube.com/watch?v=" + Regex.Match(embeddedUrl.Groups[1].ToString(), @"([a-zA-Z0-9_-]{11})").Groups[1] + "");
            }
        }

        private string GetTitle(string pageData)
        {
            return Helpers.StringHelper.JustAfter(pageData, "<title>", "</title>");
        }
    }
}
