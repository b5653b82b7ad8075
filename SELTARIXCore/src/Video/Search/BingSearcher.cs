/*
 * Queries Bing's asynchronous video results endpoint and scrapes the returned HTML into MovieInfo
 * records. SearchVideos puts the search text, offset and count directly into the URL, fetches it
 * and passes the HTML to ParsePageData. ParsePageData cuts the HTML into blocks at each "dg_u" div
 * and reads a thumbnail, title, page link and duration from each. Only Type_All searches run; any
 * exception in the request or parse is swallowed, leaving an empty or partial list.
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
    public class BingSearcher : IVideoSearcher
    {
        #region Constants

        /// <summary>
        /// {0} is the URL-encoded query, {1} the offset of the first result and {2} the number
        /// requested; startIndex 20 and count 10 give first=20&amp;count=10.
        /// </summary>
        private static string SEARCH_URL_TEMPLATE = "http://www.bing.com/videos/asyncv2?q={0}&async=content&first={1}&count={2}";
        #endregion

        #region Properties
        public string Name
        {
            get { return "bing.com"; }
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Results is created before any work, so callers never receive a null list, even for other
        /// search types or after a failure.
        /// </summary>
        public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count)
        {
            SearchResult ret = new SearchResult();
            ret.Results = new List<MovieInfo>();

            if (type == SearchType.Type_All)
            {
                HttpHelper helper = new HttpHelper();
                try
                {
                    SearchResult searchResult = new SearchResult();
                    string htmlData = helper.GetData(new Models.ResourceLocation(string.Format(SEARCH_URL_TEMPLATE, HttpUtility.UrlEncode(criterion), startIndex, count)), 35000, Core.Helpers.USERAGENTS.Default, false);
                    if (!String.IsNullOrWhiteSpace(htmlData))
                    {
                        searchResult.Results = ParsePageData(htmlData);
                        foreach (MovieInfo movie in searchResult.Results)
                        {
                            ret.Results.Add(movie);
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

            // One more marker at the end closes the last item, so that it is read too.
            pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ") + "<div class=\"dg_u";

            string htmlData = pageData;
            int currentIndex = 0;

            string itemData = StringHelper.JustAfter(htmlData, "<div class=\"dg_u", "<div class=\"dg_u");
            while (!String.IsNullOrEmpty(itemData))
            {
                // Records where the next search resumes, just past this item; IndexOf looks for the
                // block from where this item's search began.
                currentIndex = pageData.IndexOf(itemData, currentIndex) + itemData.Length;

                // This runs only after currentIndex is computed, because the stripped block would
                // no longer be found in pageData. Removing the bold tags stops a highlighted query
                // word from ending the title early at its '<'.
                itemData = itemData.Replace("<strong>", "").Replace("</strong>", "");

                MovieInfo movie = new MovieInfo();

                // The thumbnail is the first double-quoted value after "<img src", HTML-decoded so
                // entities such as &amp; become plain characters.
                string thumbnailUrl = StringHelper.JustAfter(StringHelper.JustAfter(itemData, "<img src"), "\"", "\"");
                if (!String.IsNullOrWhiteSpace(thumbnailUrl))
                {
                    movie.ThumnailUrl = HttpUtility.HtmlDecode(thumbnailUrl);
                }

                // The title is the text between the first '>' and the next '<' after the first
                // "tl" in the block.
                string name = StringHelper.JustAfter(StringHelper.JustAfter(itemData, "tl"), ">", "<");
                if (!String.IsNullOrEmpty(name))
                {
                    movie.VideoName = HttpUtility.HtmlDecode(name);
                    movie.Description = HttpUtility.HtmlDecode(name);
                }

                // The "http" consumed as the start marker is put back in front. Because that
                // prefix is always there, LinkUrl is never empty, and the filter below rests on
                // VideoName alone.
                string pageUrl = "http" + StringHelper.JustAfter(StringHelper.JustAfter(itemData, "vrhm="), "http", "&quot;");
                movie.LinkUrl = pageUrl;

                string durationStr = StringHelper.JustAfter(StringHelper.JustAfter(itemData, "o_du"), ">", "<");
                if (!String.IsNullOrEmpty(durationStr))
                {
                    try
                    {
                        // Handles "m:ss" and "h:mm:ss": "3:25" gives 3*60+25 = 205 seconds and
                        // "1:02:03" gives 3600+120+3 = 3723. Any other part count leaves Duration
                        // unset, and a non-numeric part throws into the empty catch, which also
                        // leaves it unset.
                        string[] mm = durationStr.Split(Convert.ToChar(":"));
                        if (mm.Length == 2)
                        {
                            movie.Duration = TimeSpan.FromSeconds((Convert.ToInt32(mm[0]) * 60) + Convert.ToInt32(mm[1]));
                        }
                        else if (mm.Length == 3)
                        {
                            movie.Duration = TimeSpan.FromSeconds((Convert.ToInt32(mm[0]) * 60 * 60) + (Convert.ToInt32(mm[1]) * 60) + Convert.ToInt32(mm[2]));
                        }

                    }
                    catch
                    {
                    }
                }

                if (!string.IsNullOrWhiteSpace(movie.LinkUrl) && !string.IsNullOrWhiteSpace(movie.VideoName))
                {
                    list.Add(movie);
                }


                // The next search starts just past the previous block in pageData, which already
                // ends with the closing marker.
                itemData = StringHelper.JustAfter(pageData, currentIndex, "<div class=\"dg_u", "<div class=\"dg_u");
            }

            return list;
        }
        #endregion
        #endregion
    }
}
