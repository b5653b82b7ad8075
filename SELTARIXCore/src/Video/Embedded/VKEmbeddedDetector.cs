/*
 * Downloads a page, collects links to VK video pages from it into Links, then stores the page
 * title. On vk.com pages, anchor hrefs starting with /video are made absolute. On other pages,
 * iframe sources pointing at vk.com/video or vkontakte.ru/video are gathered, and video_ext player
 * links are rewritten into a vk.com/video{oid}_{id} address. Links builds up across calls on the
 * same instance and skips duplicates, while Title is overwritten on every call.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace SELTARIX.Core.Video.Embedded
{
    class VKEmbeddedDetector : IEmbeddedDetector
    {
        /// <summary>
        /// Never cleared, so links from earlier ProcessUrl calls stay, and new ones are checked
        /// against them.
        /// </summary>
        readonly List<string> _links = new List<string>();

        private string GetData(Models.ResourceLocation rl)
        {
            var http = new Helpers.HttpHelper();
            return http.GetData(rl, HttpTimeout: 35000, UA: Helpers.USERAGENTS.Default);
        }

        private string GetTitle(string pageData)
        {
            return Helpers.StringHelper.JustAfter(pageData, "<title>", "</title>");
        }

        public List<string> Links
        {
            get { return _links; }
        }

        public string Title { get; private set; }

        public void ProcessUrl(string url)
        {
            var pageData = this.GetData(new Models.ResourceLocation(url));
            // This is a plain substring test, so vk.com anywhere in the URL, even inside a query,
            // selects the anchor branch.
            if (url.IndexOf("vk.com") != -1)
            {
                var matches = Regex.Matches(pageData, @"<a.*?href=[""'](/video.+?)[""']",
                                                                                        RegexOptions.Singleline);
                foreach (Match match in matches)
                {
                    string matchString = "http://vk.com" + match.Groups[1].ToString();
                    if (!_links.Contains(matchString))
                        _links.Add("http://vk.com" + match.Groups[1].ToString());
                }
            }
            else
            {
                var flashObjectMatches = Regex.Matches(pageData, @"<iframe.*?src=[""'](http://vk.com/video.+?)[""']",
                                                                                        RegexOptions.Singleline);
                if (flashObjectMatches.Count != 0)
                {
                    ProcessEmbeddedIFrameMatches(flashObjectMatches);
                }

                // Runs even when the vk.com pattern matched, so a page embedding both hosts
                // contributes links from each.
                flashObjectMatches = Regex.Matches(pageData, @"<iframe.*?src=[""'](http://vkontakte.ru/video.+?)[""']",
                                                                            RegexOptions.Singleline);
                if (flashObjectMatches.Count != 0)
                {
                    ProcessEmbeddedIFrameMatches(flashObjectMatches);
                }
            }

            this.Title = this.GetTitle(pageData);
        }

        private void ProcessEmbeddedIFrameMatches(MatchCollection flashObjectMatches)
        {
            foreach (Match flashObjectMatch in flashObjectMatches)
            {
                string link = flashObjectMatch.Groups[1].ToString();
                // Attribute values come HTML-encoded, so "&amp;" must become "&" before the oid
                // and id parameters can be split on "&".
                link = HttpUtility.HtmlDecode(link);

                if (link.IndexOf("video_ext") != -1)
                {
                    //getting IDs
                    var oid = Helpers.StringHelper.JustAfter(link, "oid=", "&");
                    var id = Helpers.StringHelper.JustAfter(link, "&id=", "&");
                    link = "http://vk.com/video" + oid + "_" + id;
                    if (!_links.Contains(link))
                        _links.Add(link);
                }
                else
                {
                    // Iframe sources that are not video_ext players are stored as decoded, without
                    // rewriting.
                    if (!_links.Contains(link))
                        _links.Add(link);
                }
            }
        }
    }
}
