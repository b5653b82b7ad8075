/*
 * Searches an anime episode site by scraping its HTML search page and returns each episode entry
 * as a MovieInfo. SearchVideos builds the paged search URL, fetches it with HttpHelper and passes
 * the HTML to ParsePageData. ParsePageData cuts the page into blocks at each episode-list div and
 * reads a title and link from each block. It then fetches that block's own page to read its
 * og:image thumbnail. Only Type_All searches do any work; other types get an empty result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Search
{
    public class AnimeFushigiSearcher : IVideoSearcher
    {
        #region Constants

        // http://www.animefushigi.com/page/2/?s=naruto
        private static string SEARCH_URL_TEMPLATE = "http://www.animefushigi.com/page/{1}?s={0}";
        #endregion

        #region Properties
        public string Name
        {
            get { return "animefushigi.com"; }
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// The returned SearchResult always carries a non-null Results list, even when the type is
        /// not Type_All or the request fails.
        /// </summary>
        public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult ret = new SearchResult();
            ret.Results = new List<MovieInfo>();

            if (type == SearchType.Type_All)
            {
                HttpHelper helper = new HttpHelper();
                // Any exception from the fetch or the parse is swallowed, so the caller gets
                // whatever movies were added before it was thrown.
                try
                {
                    // loopNumber bounds how many consecutive pages are fetched in one call; at 1,
                    // a single page is read.
                    int loopNumber = 1;

                    // Turns the caller's offset into a page number, counting 20 results per page:
                    // startIndex 0 gives page 1 and startIndex 45 gives 45/20+1 = 3.
                    int page = (startIndex / 20) + 1; //First page
                    for (int i = 0; i < loopNumber; i++)
                    {

                        SearchResult searchResult = new SearchResult();
                        string htmlData = helper.GetData(new Models.ResourceLocation(string.Format(SEARCH_URL_TEMPLATE, HttpUtility.UrlEncode(criterion), page)), 35000, Core.Helpers.USERAGENTS.Default, false);

                        page++;
                        if (!String.IsNullOrWhiteSpace(htmlData))
                        {
                            searchResult.Results = ParsePageData(htmlData);
                            foreach (MovieInfo movie in searchResult.Results)
                            {
                                // Stops adding once 40 movies are collected; the break leaves only
                                // the inner foreach.
                                if (ret.Results.Count >= 40)
                                    break;

                                ret.Results.Add(movie);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return ret;
        }
        #endregion

        #region Private Methods
        private IList<MovieInfo> ParsePageData(string pageData)
        {
            IList<MovieInfo> list = new List<MovieInfo>();
            // Drops newlines and halves runs of double spaces in one pass (four spaces become
            // two), so the markers searched for below are not split across lines.
            pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");

            // One more marker at the end closes the last item, so that it is read too.
            string htmlData = pageData + "<div class=\"episode-list\">";
            int currentIndex = 0;

            // The first block runs from the first episode-list marker to the next one.
            string itemData = StringHelper.JustAfter(htmlData, "<div class=\"episode-list\">", "<div class=\"episode-list\">");
            while (!String.IsNullOrEmpty(itemData))
            {
                // Looked for from where this item's search began, so a repeated identical item block
                // is not taken for the earlier copy.
                currentIndex = pageData.IndexOf(itemData, currentIndex) + itemData.Length;

                MovieInfo movie = new MovieInfo();

                // The title is the text between the first '>' after "<a href" and the following
                // '<', trimmed and HTML-decoded; Description gets the same text.
                string videoName = StringHelper.JustAfter(StringHelper.JustAfter(itemData, "<a href"), ">", "<").Trim();
                if (!String.IsNullOrEmpty(videoName))
                {
                    movie.VideoName = HttpUtility.HtmlDecode(videoName);
                    movie.Description = HttpUtility.HtmlDecode(videoName);
                }

                string linkUrl = StringHelper.JustAfter(itemData, "<a href=\"", "\"");
                if(!String.IsNullOrWhiteSpace(linkUrl))
                {
                    movie.LinkUrl = linkUrl;
                }


                // Each item costs one more HTTP request for its own page, so parsing N items makes
                // N further requests after the search page.
                HttpHelper helper = new HttpHelper();
                string itemPageContent = helper.GetData(new Models.ResourceLocation(linkUrl), 35000, Core.Helpers.USERAGENTS.Default, false);

                string thumbnailUrl = StringHelper.JustAfter(StringHelper.JustAfter(itemPageContent, "meta property"), "og:image\" content=\"", "\"");
                if (!String.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movie.ThumnailUrl = HttpUtility.HtmlDecode(thumbnailUrl);
                }



                // Items lacking a link or a title are dropped, although their page has already
                // been fetched.
                if (!string.IsNullOrWhiteSpace(movie.LinkUrl) && !string.IsNullOrWhiteSpace(movie.VideoName))
                {
                    list.Add(movie);
                }

                // Resumes at currentIndex; offsets taken in pageData also fit htmlData, because
                // htmlData is pageData with the marker appended.
                itemData = StringHelper.JustAfter(htmlData, currentIndex, "<div class=\"episode-list\">", "<div class=\"episode-list\">");
            }

            return list;
        }
        #endregion
        #endregion
    }
}
