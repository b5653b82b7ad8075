/*
 * Scrapes a video site's search results into MovieInfo items. SearchVideos downloads one or two
 * numbered result pages. ParsePageData splits each page at the mtvn-grp mtvn-item-img marker and
 * reads the thumbnail, title, description and link from each chunk. Only Regular searches make
 * requests, and failures are swallowed, so the list returned may be empty or partial.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class MTVSearcher : IVideoSearcher
    {
        private static string SEARCH_URL_TEMPLATE = "http://www.mtv.com/search/video/?q={0}&page={1}";

        #region IVideoSearcher Members

        public string Name => "mtv.com";

        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                try
                {
                    // One page is fetched when count is under 40 and two otherwise, so count 10
                    // fetches only page startIndex / 20 + 1.
                    int pageCount = count < 40 ? 1 : 2;
                    int pageIndex = startIndex / 20 + 1;
                    for (int i = 0; i < pageCount; i++)
                    {
                        SearchResult p = new SearchResult();
                        string pageData;
                        pageData = http.GetData(new Models.ResourceLocation(string.Format(SEARCH_URL_TEMPLATE, System.Web.HttpUtility.UrlEncode(criterion), pageIndex)), 35 * 1000, Helpers.USERAGENTS.Default, false);
                        pageIndex++;
                        if (!string.IsNullOrWhiteSpace(pageData))
                        {
                            p.Results = ParsePageData(pageData);
                            foreach (var item in p.Results)
                            {
                                // The total kept is capped at 40 whatever count is, and the break
                                // leaves only the current page's loop.
                                if (r.Results.Count >= 40)
                                {
                                    break;
                                }
                                r.Results.Add(item);
                            }
                        }
                    }

                }
                catch { }
            }

            return r;
        }
        #endregion

        #region parse page

        private IList<Models.MovieInfo> ParsePageData(string pageData)
        {
            IList<Models.MovieInfo> r = new List<Models.MovieInfo>();
            pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");
            // One more marker at the end closes the last item, so that it is read too.
            string pd = pageData + "mtvn-grp mtvn-item-img";

            int itemStartIndex = 0;
            string videoItem = Helpers.StringHelper.JustAfter(pd, "mtvn-grp mtvn-item-img", "mtvn-grp mtvn-item-img");
            while (!string.IsNullOrEmpty(videoItem))
            {
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                // The thumbnail is the src of the first img tag after the marker.
                string thumbnailUrl = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<img"), "src=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl);
                }

                // The title is the anchor text. The code skips to the mtvn-t mtvn-t2 element, then
                // past its href, and takes what lies between the next > and <.
                string videoName = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "mtvn-t mtvn-t2"), "href"), ">", "<");
                string desc = Helpers.StringHelper.JustAfter(videoItem, "mtvn-desc\">", "<");
                // A description that reads the literal word null is treated as empty.
                if (desc == "null")
                {
                    desc = string.Empty;
                }
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(desc);
                }

                // The first anchor's href is stored unchanged, with no host prefixed.
                string linkUrl = Helpers.StringHelper.JustAfter(videoItem, "<a href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(linkUrl))
                {
                    movieInfo.LinkUrl = linkUrl;
                }

                if (!string.IsNullOrWhiteSpace(movieInfo.LinkUrl) && !string.IsNullOrWhiteSpace(movieInfo.VideoName))
                {
                    r.Add(movieInfo);
                }

                // The search continues from just past the current chunk.
                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "mtvn-grp mtvn-item-img", "mtvn-grp mtvn-item-img");
            }

            return r;
        }
        #endregion
    }
}
