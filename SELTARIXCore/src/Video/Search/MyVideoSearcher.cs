/*
 * Requests one result fragment from a video site's search URL, in ajax format, and turns it into
 * MovieInfo items. SearchVideos makes a single request per call and keeps every parsed item, so
 * count sets no cap. ParsePageData splits the fragment at results--channel-video div markers and
 * reads a thumbnail, a title, an absolute link and a duration from each chunk. Only Regular
 * searches make a request, and any error returns the empty or partial list.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core;

namespace SELTARIX.Core.Video.Search
{
    public class MyVideoSearcher : IVideoSearcher
    {
        /// <summary>
        /// The format order is swapped here: {1} fills the start parameter and {0} fills q.
        /// </summary>
        private static string SEARCH_URL_TEMPLATE = "http://www.myvideo.de/search?category=TV&rows=10&start={1}&q={0}&spellCheckRejected=true&_format=ajax";

        #region IVideoSearcher Members

        public string Name => "myvideo.de";

        public SearchResult SearchVideos(Enums.SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult r = new SearchResult();
            r.Results = new List<Models.MovieInfo>();

            if (type == Enums.SearchType.Regular)
            {
                SELTARIX.Core.Helpers.HttpHelper http = new Helpers.HttpHelper();
                try
                {
                    // startIndex is divided by 4 and the result is sent as start: startIndex 0 to
                    // 7 gives 1 (0 is raised to 1), 10 gives 2 and 40 gives 10.
                    int pageIndex = startIndex / 4;
                    if (pageIndex == 0)
                    {
                        pageIndex = 1;
                    }

                    SearchResult p = new SearchResult();
                    string pageData;
                    pageData = http.GetData(new Models.ResourceLocation(string.Format(SEARCH_URL_TEMPLATE, System.Web.HttpUtility.UrlEncode(criterion), pageIndex)), 35 * 1000, Helpers.USERAGENTS.Default, false);
                    if (!string.IsNullOrWhiteSpace(pageData))
                    {
                        p.Results = ParsePageData(pageData);
                        // Every item in the fragment is added, and count is never checked.
                        foreach (var item in p.Results)
                        {
                            r.Results.Add(item);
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
            string pd = pageData + "<div class=\"results--channel-video\">";

            int itemStartIndex = 0;
            string videoItem = Helpers.StringHelper.JustAfter(pd, "<div class=\"results--channel-video\">", "<div class=\"results--channel-video\">");
            while (!string.IsNullOrEmpty(videoItem))
            {
                itemStartIndex = pd.IndexOf(videoItem, itemStartIndex) + videoItem.Length;

                Models.MovieInfo movieInfo = new Models.MovieInfo();
                // The thumbnail is the src of the first img in the chunk.
                string thumbnailUrl = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "<img"), "src=\"", "\"");
                if (!string.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movieInfo.ThumnailUrl = System.Web.HttpUtility.HtmlDecode(thumbnailUrl);
                }

                // The title is the text between the first > and < after video-title, and it also
                // serves as the description.
                string videoName = Helpers.StringHelper.JustAfter(Helpers.StringHelper.JustAfter(videoItem, "video-title"), ">", "<");
                if (!string.IsNullOrEmpty(videoName))
                {
                    movieInfo.VideoName = System.Web.HttpUtility.HtmlDecode(videoName);
                    movieInfo.Description = System.Web.HttpUtility.HtmlDecode(videoName);
                }

                string linkUrl = Helpers.StringHelper.JustAfter(videoItem, "href=\"", "\"");
                if (!string.IsNullOrWhiteSpace(linkUrl))
                {
                    // The href is treated as site-relative and prefixed with the host.
                    movieInfo.LinkUrl = "http://www.myvideo.de" + linkUrl;
                }

                string d = Helpers.StringHelper.JustAfter(videoItem, "video-duration\">", "<");
                if (!string.IsNullOrEmpty(d))
                {
                    try
                    {
                        // "3:25" gives 205 seconds and "1:02:03" gives 3723. Any other number of
                        // parts leaves Duration unset, and a non-numeric part throws into the
                        // empty catch.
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

                // The search continues past the current chunk to the next marker.
                videoItem = Helpers.StringHelper.JustAfter(pd, itemStartIndex, "<div class=\"results--channel-video\">", "<div class=\"results--channel-video\">");
            }

            return r;
        }
        #endregion
    }
}
