/*
 * Scrapes a video site's HTML search pages into MovieInfo items. SearchVideos builds a page URL
 * from the query and a page number, downloads each page with HttpHelper and passes the text to
 * ParsePageData. ParsePageData cuts the text into chunks at a repeated anchor marker and fills one
 * MovieInfo per chunk. Only Regular searches do anything; an item needs both a link and a title to
 * be kept, and the caller's count caps how many are returned.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class GodTubeSearcher : IVideoSearcher
    {
        private static string SEARCH_URL_TEMPLATE = "http://www.godtube.com/search/?q={0}&p={1}";

        #region IVideoSearcher Members

        public string Name => "godtube.com";

        /// <summary>
        /// The returned Results list is never null, because it is created before the type check,
        /// even when no request is made or every request fails.
        /// </summary>
        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                // An exception from any download or parse ends the loop, and the empty catch
                // returns whatever earlier pages already added.
                try
                {
                    // Two pages are fetched when fewer than 40 results are wanted and three
                    // otherwise: count 25 gives 2 pages, count 40 gives 3.
                    int pageCount = count < 40 ? 2 : 3;
                    // Integer division maps the item offset to a 1-based page: startIndex 0 gives
                    // page 1, and startIndex 45 gives 45 / 20 + 1 = 3.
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
                                // Stops at count items. The break leaves only this page's loop, so
                                // later pages are still downloaded but add nothing.
                                if (r.Results.Count >= count)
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
            // Newlines are removed so that markers and attributes split across lines still match.
            // A single pass only halves runs of spaces, so four spaces become two.
            pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");
            // One more marker at the end closes the last item, so that it is read too.
            string pd = pageData + "<a class=\"MediaImage image\"";

            int itemStartIndex = 0;
            // Each item is the text from one thumbnail-anchor marker to the next, and the loop
            // ends once no such text is returned.
            string videoItem = Helpers.StringHelper.JustAfter(pd, "<a class=\"MediaImage image\"", "<a class=\"MediaImage image\"");
            while (!string.IsNullOrEmpty(videoItem))
            {
                // The item is looked for from where its search began, so identical markup earlier
                // on the page is not taken for it.
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                string thumbnailUrl = Helpers.StringHelper.JustAfter(videoItem, "data-src=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl);
                }

                string videoName = Helpers.StringHelper.JustAfter(videoItem, "title=\"", "\"");
                string desc = Helpers.StringHelper.JustAfter(videoItem, "<span class=\"description\">", "</span>");
                // The description is only stored together with a title.
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(desc);
                }

                string d = Helpers.StringHelper.JustAfter(videoItem, "<span class=\"duration\">", "</span>");
                int seconds = 0;
                if (!string.IsNullOrEmpty(d))
                {
                    try
                    {
                        // h:mm:ss or m:ss, e.g. "1:02:03" gives 3723 seconds and "3:25" gives 205;
                        // a non-numeric part throws, is swallowed, and leaves Duration unset.
                        foreach (string part in d.Split(Convert.ToChar(":")))
                        {
                            seconds = seconds * 60 + Convert.ToInt32(part);
                        }
                        movieInfo.Duration = TimeSpan.FromSeconds(seconds);
                    }
                    catch { }
                }

                // The first href in the chunk is stored exactly as found, with no host prefixed.
                string linkUrl = Helpers.StringHelper.JustAfter(videoItem, "href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(linkUrl))
                {
                    movieInfo.LinkUrl = linkUrl;
                }

                if (!string.IsNullOrWhiteSpace(movieInfo.LinkUrl) && !string.IsNullOrWhiteSpace(movieInfo.VideoName))
                {
                    r.Add(movieInfo);
                }

                // The search resumes at itemStartIndex, just past the current chunk, which is
                // where the following marker begins.
                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "<a class=\"MediaImage image\"", "<a class=\"MediaImage image\"");
            }

            return r;
        }
        #endregion
    }
}
