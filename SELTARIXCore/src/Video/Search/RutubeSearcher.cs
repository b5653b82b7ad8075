/*
 * Searches one video site through its JSON search API and reads the replies by plain text cutting,
 * not a JSON parser. SearchVideos fetches consecutive result pages with one HttpHelper and passes
 * each non-blank reply to ParsePageData, which cuts it into records at each {"id": key. Other
 * search types return an empty list. One try wraps the whole loop, so a failure stops further
 * fetches but keeps results already gathered.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core.Helpers;
using System.Text.RegularExpressions;
using SELTARIX.Core.Models;
using System.Web;
using SELTARIX.Core.Enums;

namespace SELTARIX.Core.Video.Search {
    public class RutubeSearcher : IVideoSearcher {
        /// <summary>
        /// The query goes in URL-encoded as {0}, the one-based page number as {1}.
        /// </summary>
        private static string SEARCH_URL_TEMPLATE = "http://rutube.ru/api/search/video/?query={0}&page={1}&format=json";

        #region IVideoSearcher properties

        public string Name {
            get {
                return "rutube.ru";
            }
        }

        public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count) {
            SearchResult result = new SearchResult();
            result.Results = new List<MovieInfo>();

            if (type == SearchType.VIDEO) {

                HttpHelper httpHelper = new HttpHelper();
                try {
                    //one page conatin about 20 results
                    int pages = count < 40 ? 2 : 4;

                    //startIndex started with 1 so we need to adjust index
                    int page = (startIndex / 20) + 1;

                    for (int j = 0; j < pages; j++) {
                        SearchResult pageResult = new SearchResult();
                        string pageData = httpHelper.GetData(new ResourceLocation(String.Format(SEARCH_URL_TEMPLATE, HttpUtility.UrlEncode(criterion), page)));
                        page++;

                        if (!String.IsNullOrWhiteSpace(pageData)) {
                            pageResult.Results = ParsePageData(pageData);
                            foreach (MovieInfo mi in pageResult.Results) {
                                result.Results.Add(mi);
                            }
                        }
                    }
                }
                catch {
                }

            }

            return result;
        }

        #endregion

        #region helpers

        /// <summary>
        /// Regex.Unescape first turns escape sequences in the reply into plain characters, so the
        /// quote-delimited searches below can match the text.
        /// </summary>
        private IList<MovieInfo> ParsePageData(string pageData) {
            IList<MovieInfo> result = new List<MovieInfo>();
            string data = Regex.Unescape(pageData) + @"{""id"":";
            // Offset in data from which the next record is looked for.
            int position = 0;

            // A record is the text between one id key and the next; the id key added at the end
            // of the page closes the last record.
            string movieBlock = StringHelper.JustAfter(data, @"{""id"":", @"{""id"":");

            while (!String.IsNullOrEmpty(movieBlock)) {
                // The block text is looked for from where its own search began, and the next search
                // starts after it, so blocks with the same text are each read once.
                position = data.IndexOf(movieBlock, position) + movieBlock.Length;
                MovieInfo mi = new MovieInfo();

                // The record starts right after the id key, so the first quoted text is the id
                // value; it becomes the last part of the watch link.
                string uid = StringHelper.JustAfter(movieBlock, "\"", "\"");
                string thumbnailUrl = StringHelper.JustAfter(StringHelper.JustAfter(movieBlock, "thumbnail_url\":"), "\"", "\"");
                if (!String.IsNullOrWhiteSpace(thumbnailUrl)) {
                    mi.ThumnailUrl = HttpUtility.HtmlDecode(thumbnailUrl);
                }
                string movieName = StringHelper.JustAfter(StringHelper.JustAfter(movieBlock, "\"title\":"), "\"", "\"");
                if (!String.IsNullOrEmpty(movieName)) {
                    mi.VideoName = HttpUtility.HtmlDecode(movieName);
                    // The description is kept without HTML decoding and is only read when a title
                    // was found.
                    mi.Description = StringHelper.JustAfter(StringHelper.JustAfter(movieBlock, "\"description\":"), "\"", "\"");
                }

                // Text between the duration key and the next comma: 125 becomes 00:02:05, while a
                // missing or non-numeric value leaves Duration unset.
                string duration = StringHelper.JustAfter(movieBlock, "\"duration\":", ",").Trim();
                int seconds = 0;
                if(Int32.TryParse(duration , out seconds)) {
                    mi.Duration = TimeSpan.FromSeconds(seconds);
                }
                string linkUrl = "http://rutube.ru/video/" + uid;
                if (!String.IsNullOrWhiteSpace(linkUrl)) {
                    mi.LinkUrl = linkUrl;
                }
                // The link always carries its fixed prefix, so in practice the title alone decides
                // whether the record is kept.
                if (!String.IsNullOrWhiteSpace(mi.LinkUrl) && !String.IsNullOrWhiteSpace(mi.VideoName)) {
                    result.Add(mi);
                }

                // Resumes after the current record; the loop ends once no further record can be
                // cut out.
                movieBlock = StringHelper.JustAfter(data, position, @"{""id"":", @"{""id"":");

            }


            return result;
        }

        #endregion

    }

}
