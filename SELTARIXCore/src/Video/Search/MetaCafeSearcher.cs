/*
 * Scrapes a video site's topic pages into MovieInfo items. SearchVideos puts the URL-encoded query
 * into the page path and downloads two or three consecutive pages. ParsePageData first narrows
 * each page to a single section, then splits it at article tags. Each chunk yields a thumbnail, a
 * title, a description, a link made absolute and an optional duration. Only Regular searches make
 * requests, and an error ends the search with whatever was collected.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class MetaCafeSearcher : IVideoSearcher
    {
        /// <summary>
        /// Both the query and the page number go into the path, not into a query string.
        /// </summary>
        private static string SEARCH_URL_TEMPLATE = "http://www.metacafe.com/videos_about/{0}/page-{1}/";

        #region IVideoSearcher Members

        public string Name => "metacafe.com";

        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                try
                {
                    int pageCount = count < 40 ? 2 : 3;
                    // startIndex 40 gives 40 / 20 + 1 = page 3, followed by page 4, and also page
                    // 5 when count is 40 or more.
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
                                // At most 40 items are kept whatever count is, and later pages are
                                // still downloaded once the cap is reached.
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
            // Only the text from the CCol section opening to its closing tag is parsed. If
            // JustAfter yields null, the concatenation below treats it as empty, which leaves pd
            // as a lone marker.
            string pageContent = Helpers.StringHelper.JustAfter(pageData, "<section class=\"CCol", "</section>");
            // One more marker at the end closes the last item, so that it is read too.
            string pd = pageContent + "<article>";

            int itemStartIndex = 0;
            string videoItem = Helpers.StringHelper.JustAfter(pd, "<article>", "<article>");
            while (!string.IsNullOrEmpty(videoItem))
            {
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                // The thumbnail src and the duration span are both searched for after the
                // ItemThumb marker.
                string thumbnailUrl = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "ItemThumb"), "src=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl); 
                }

                string videoName = Helpers.StringHelper.JustAfter(videoItem, "title=\"", "\"");
                string desc = Helpers.StringHelper.JustAfter(videoItem, "ItemDesc\">", "<");
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(desc);
                }

                string linkUrl = Helpers.StringHelper.JustAfter(videoItem, "href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(linkUrl))
                {
                    // The href is treated as site-relative and prefixed with the host.
                    movieInfo.LinkUrl = "http://www.metacafe.com" + linkUrl;
                }

                string d = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "ItemThumb"), "<span>", "</span>");
                if (!string.IsNullOrEmpty(d))
                {
                    try
                    {
                        // Accepts m:ss or h:mm:ss: "4:05" gives 245 seconds and "1:02:03" gives
                        // 3723. Any other number of parts leaves Duration unset, and a non-numeric
                        // part throws into the empty catch.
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

                if (!string.IsNullOrWhiteSpace(movieInfo.LinkUrl) && !string.IsNullOrWhiteSpace(movieInfo.VideoName))
                {
                    r.Add(movieInfo);
                }

                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "<article>", "<article>");
            }

            return r;
        }

        #endregion
    }
}
