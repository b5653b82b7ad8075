/*
 * Finds videos on one site by fetching its HTML search pages and cutting fields out of the markup.
 * SearchVideos turns startIndex and count into a range of pages, fetches each with HttpHelper and
 * appends what ParsePageData builds from the HTML, in page order. A type other than VIDEO returns
 * an empty list, and a failing page is skipped.
 */
using System;
using System.Collections.Generic;
using System.Web;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Search {
    public class RedeRecordSearcher: IVideoSearcher {
        /// <summary>
        /// The page number is written just before a literal 1, so an empty page text gives p=1 and
        /// page 2 gives p=21.
        /// </summary>
        static private string SEARCH_URL_TEMPLATE = "http://videos.r7.com/busca/?p={0}1&q={1}";

        #region IVideoSearcher properties

        public string Name {
            get {
                return "rederecord.r7.com";
            }
        }

        public SearchResult SearchVideos(SearchType type , string criterion, int startIndex , int count) {
            SearchResult result = new SearchResult();
            result.Results = new List<MovieInfo>();

            if (type == SearchType.VIDEO) {
                //start index poisiton is at 1 
                int pages = count > 10 ? (count / 10) : 1;
                // startIndex up to 10 maps to page 0; startIndex 25 gives 25 / 10 + 1 = 3, so with
                // count 25 the loop fetches pages 3 and 4.
                int startPage = startIndex > 10 ? (startIndex / 10) + 1 : 0;

                for (int page = startPage; page < (startPage + pages); page++) {
                    try {
                        // Page 0 is sent as an empty string, which yields the first-page URL.
                        string url = String.Format(SEARCH_URL_TEMPLATE, (page == 0 ? String.Empty : page.ToString()), HttpUtility.UrlEncode(criterion));
                        HttpHelper httpHelper = new HttpHelper();
                        string pageData = httpHelper.GetData(new ResourceLocation(url));
                        SearchResult pageResult = new SearchResult();
                        if (!String.IsNullOrWhiteSpace(pageData)) {
                            pageResult.Results = ParsePageData(pageData);
                            foreach (MovieInfo mi in pageResult.Results) {
                                result.Results.Add(mi);
                            }
                        }
                    }
                    catch {
                        continue;
                    }
                }

            }

            return result;
        }

        #endregion

        #region helpers

        /// <summary>
        /// Takes the result list up to &lt;/ul&gt;, splits it at &lt;/li&gt; into items and builds
        /// one MovieInfo per usable item; a blank list yields an empty result.
        /// </summary>
        private IList<MovieInfo> ParsePageData(string pageData) {
            List<MovieInfo> result = new List<MovieInfo>();
            string searchDiv = StringHelper.JustAfter(pageData, "<ul class=\"resultado_busca_video\">", "</ul>");
            if(!String.IsNullOrWhiteSpace(searchDiv)) {
                string[] items = searchDiv.Split(new string[] { "</li>" }, StringSplitOptions.None);
                foreach(string item in items) {
                    if (!String.IsNullOrWhiteSpace(item)) {
                        try {
                            MovieInfo mi = new MovieInfo();

                            string movieName = StringHelper.JustAfter(item, "title=\"", "\"");
                            if (!String.IsNullOrWhiteSpace(movieName)) {
                                mi.VideoName = movieName;
                                mi.Description = movieName;
                                mi.ThumnailUrl = StringHelper.JustAfter(item, "<img src=\"", "\"");
                                // The date is the title attribute inside the item's h6 caption and
                                // must read dd/MM/yyyy; any other form throws, which drops the
                                // whole item through the catch below.
                                string published = StringHelper.JustAfter(StringHelper.JustAfter(item, "<h6 class=\"chapeu_foto\">", "</h6>"), "title=\"", "\"");
                                if (!String.IsNullOrWhiteSpace(published)) {
                                    mi.Published = DateTime.ParseExact(published, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                            mi.LinkUrl = StringHelper.JustAfter(item, "<a href=\"", "\"");

                            // An item is kept only with both a title and a link; its description
                            // is simply the title text.
                            if (!String.IsNullOrWhiteSpace(mi.LinkUrl) && !String.IsNullOrWhiteSpace(mi.VideoName)) {
                                result.Add(mi);
                            }
                        }
                        catch {
                            continue;
                        }

                    }
                }
            }

            return result;
        }

        #endregion

    }
}
