/*
 * Scrapes a video site's search pages into MovieInfo items. SearchVideos fetches pages by number,
 * and ParsePageData splits each page at list-item markers. Each item costs one more request:
 * ParsePageData downloads the item's own page and keeps the link only if that page contains a
 * file: entry.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class LiveLeakSearcher : IVideoSearcher
    {
        private static string SEARCH_URL_TEMPLATE = "http://www.liveleak.com/browse?q={0}&page={1}";

        #region IVideoSearcher Members

        public string Name => "liveleak.com";

        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                try
                {
                    // Here count only chooses between two and three pages. The number of items
                    // kept is capped at 40 below, not at count.
                    int pageCount = count < 40 ? 2 : 3;
                    // The divisor here is 10, not 20: startIndex 25 gives 25 / 10 + 1 = page 3.
                    int pageIndex = startIndex / 10 + 1;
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
                                // At 40 items the break leaves only this page's loop, so any
                                // remaining pages are still downloaded.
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
            string pd = pageData + "<li id=\"item";

            int itemStartIndex = 0;
            string videoItem = Helpers.StringHelper.JustAfter(pd, "<li id=\"item", "<li id=\"item");
            while (!string.IsNullOrEmpty(videoItem))
            {
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                // Both the thumbnail and the title come from the thumbnail_image img tag, the
                // thumbnail from its src and the title from its alt attribute.
                string thumbnailUrl = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<img class=\"thumbnail_image"), "src=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl);
                }

                string videoName = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<img class=\"thumbnail_image"), "alt=\"", "\"");
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    // The alt text also serves as the description.
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(videoName);
                }

                string url = Helpers.StringHelper.JustAfter(videoItem, "<a href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(url))
                {
                    // A new HttpHelper downloads the item page with the same timeout argument. An
                    // exception here escapes ParsePageData, so the catch in SearchVideos drops
                    // every item from this page and stops the search.
                    if (!string.IsNullOrEmpty(Helpers.StringHelper.JustAfter(new Helpers.HttpHelper().GetData(new Models.ResourceLocation(url), 35 * 1000, Helpers.USERAGENTS.Default, false), "file: \"", "\"")))
                    {
                        movieInfo.LinkUrl = url;
                    }
                }

                // Without a confirmed file entry LinkUrl stays unset, so the item is skipped.
                if (!string.IsNullOrWhiteSpace(movieInfo.LinkUrl) && !string.IsNullOrWhiteSpace(movieInfo.VideoName))
                {
                    r.Add(movieInfo);
                }

                // The search resumes just past the current chunk, where the next list-item marker
                // starts.
                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "<li id=\"item", "<li id=\"item");
            }

            return r;
        }
        #endregion
    }
}
