/*
 * Downloads a page, turns embedded Vimeo players into vimeo.com/{id} links in Links, then stores
 * the page title. It tries player.vimeo.com iframes first. It looks for embed tags with vimeo.com
 * sources only when no iframe matched. Links builds up across calls on the same instance, and
 * duplicates are not filtered.
 */
using System;
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Embedded
{
    class VimeoEmbeddedDetector : IEmbeddedDetector
    {
        readonly List<string> _links = new List<string>();

        public List<string> Links
        {
            get
            {
                return _links;
            }
        }

        public string Title { get; private set; }

        private string GetData(Models.ResourceLocation rl)
        {
            var http = new Helpers.HttpHelper();
            return http.GetData(rl, HttpTimeout: 35000, UA: Helpers.USERAGENTS.Default);
        }

        public void ProcessUrl(string url)
        {
            var pageData = this.GetData(new SELTARIX.Core.Models.ResourceLocation(url));
            //Embedded iFrame
            var flashObjectMatches = System.Text.RegularExpressions.Regex.Matches(pageData, @"<iframe.*?src=[""'](http://player.vimeo.com/.+?)[""']",
                                                                                    System.Text.RegularExpressions.RegexOptions.Singleline);
            if (flashObjectMatches.Count != 0)
            {
                ProcessEmbeddedIFrameMatches(flashObjectMatches);
            }
            else
            {
                // Without Singleline, <embed and its src must sit on one line. Group 1 is the
                // whole matched fragment, which still contains the clip_id query that is read
                // below.
                flashObjectMatches = System.Text.RegularExpressions.Regex.Matches(pageData, @"(<embed.*?src=[""'](http://vimeo.com/.+?)[""'])");
                if (flashObjectMatches.Count != 0)
                {
                    ProcessEmbeddedEmbedMatches(flashObjectMatches);
                }
            }

            this.Title = this.GetTitle(pageData);
        }

        private void ProcessEmbeddedEmbedMatches(System.Text.RegularExpressions.MatchCollection flashObjectMatches)
        {
            foreach (System.Text.RegularExpressions.Match flashObjectMatch in flashObjectMatches)
            {
                string link = flashObjectMatch.Groups[1].ToString();
                _links.Add("http://vimeo.com/" + Helpers.StringHelper.JustAfter(link, "clip_id=", "&"));
            }
        }

        private void ProcessEmbeddedIFrameMatches(System.Text.RegularExpressions.MatchCollection flashObjectMatches)
        {
            foreach (System.Text.RegularExpressions.Match flashObjectMatch in flashObjectMatches)
            {
                string link = flashObjectMatch.Groups[1].ToString();
                _links.Add("http://vimeo.com/" + link.Substring(link.LastIndexOf('/') + 1));
            }
        }

        private string GetTitle(string pageData)
        {
            return Helpers.StringHelper.JustAfter(pageData, "<title>", "</title>");
        }
    }
}
