/*
 * Scrapes a video site's search pages into MovieInfo items. SearchVideos fetches one numbered
 * results page, and ParsePageData splits it at data-video-item data-id attributes. Each chunk
 * yields a data-original thumbnail, a title and link from the itemTitle paragraph, and an optional
 * duration. Only Regular searches make a request, an item needs both a title and a link to be
 * kept, and errors leave an empty or partial list.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class NicoVideoSearcher : IVideoSearcher
    {
        /// <summary>
        /// The URL-encoded query is a path segment, and {1} is the 1-based page number.
        /// </summary>
        private static string SEARCH_URL_TEMPLATE = "http://www.nicovideo.jp/search/{0}?page={1}";
        #region IVideoSearcher Members

        public string Name => "nicovideo.jp";

        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                try
                {
                    // Fixed at one page, so the loop body runs once per call whatever count is.
                    int pageCount = 1;
                    // startIndex 0 to 19 gives page 1, and startIndex 20 gives page 2.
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
                                // At most 40 items are kept from the page, whatever count is.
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
            string pd = pageData + "data-video-item data-id";

            int itemStartIndex = 0;
            string videoItem = Helpers.StringHelper.JustAfter(pd, "data-video-item data-id", "data-video-item data-id");
            while (!string.IsNullOrEmpty(videoItem))
            {
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                // The thumbnail comes from the data-original attribute, not from src.
                string thumbnailUrl = Helpers.StringHelper.JustAfter(videoItem, "data-original=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl);
                }

                // The title is the anchor text inside the itemTitle paragraph; &quot; is replaced
                // before HtmlDecode, which would decode it anyway.
                string videoName = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<p class=\"itemTitle\">"), ">", "</a").Replace("&quot;","\"");
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(videoName);
                }

                // The link is the first href after the itemTitle paragraph opens, and it is made
                // absolute below by prefixing the host.
                string linkUrl = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<p class=\"itemTitle\">"), "href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(linkUrl))
                {
                    movieInfo.LinkUrl = "http://www.nicovideo.jp" + linkUrl;
                }

                // The duration text lies between videoLength"> and the next <. "12:34" gives 754
                // seconds and "1:00:05" gives 3605, while any other shape leaves Duration unset.
                string d = Helpers.StringHelper.JustAfter(videoItem, "videoLength\">", "<");
                if (!string.IsNullOrEmpty(d))
                {
                    try
                    {
                        string[] ds = d.Split(Convert.ToChar(":"));
                        if (ds.Length == 2)
                        {
                            movieInfo.Duration = TimeSpan.FromSeconds(Convert.ToInt32(ds[0]) * 60 + Convert.ToInt32(ds[1]));
                        }
                        else if (ds.Length == 3)
                        {
                            movieInfo.Duration = TimeSpan.FromSeconds(Convert.ToInt32(ds[0]) * 60 * 60 + Convert.ToInt32(ds[1]) * 60 + Convert.ToInt32(ds[2]));
                        }
                    }
                    catch { }
                }

                // An item with no title or no link is dropped, even if a thumbnail or duration was
                // read.
                if (!string.IsNullOrWhiteSpace(movieInfo.LinkUrl) && !string.IsNullOrWhiteSpace(movieInfo.VideoName))
                {
                    r.Add(movieInfo);
                }

                // The search for the next marker starts just past the current chunk.
                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "data-video-item data-id", "data-video-item data-id");
            }

            return r;
        }

        #endregion
    }
}
