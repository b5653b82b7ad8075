/*
 * Searches funnyordie.com for videos by scraping its HTML search result pages. SearchVideos
 * fetches one or two pages, beginning with the page that holds startIndex, and passes each to
 * ParsePageData. ParsePageData splits the markup on video-preview article tags and builds a
 * MovieInfo for each article that has both a title and a link. Unlike the ESPN and Flickr
 * searchers, every parsed item is kept with no 40-item cap, and any exception ends the search,
 * returning what was already collected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;
using SELTARIX.Core.Localization;

namespace SELTARIX.Core.Video.Search
{
	public class FunnyOrDieSearcher : IVideoSearcher
	{
	    public string Name
	    {
	        get { return "funnyordie.com"; }
	    }
	    public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count)
		{
            var result = new SearchResult { Results = new List<MovieInfo>() };

		    if (type == SearchType.Videos)
		    {
		        var httpHelper = new HttpHelper();

		        // Any exception from a fetch or parse is swallowed, and the items added so far are
		        // returned.
		        try
		        {
                    // One page when fewer than 40 items are asked for, two otherwise; count is not
                    // used to trim the list.
                    var pageCount = count < 40 ? 1 : 2;
                    // Pages are taken as 20 items each: startIndex 0 gives page 1 and 40 gives
                    // page 3.
                    var index = startIndex / 20 + 1;

		            for (var i = 0; i < pageCount; i++)
		            {
		                var partialSearchResult = new SearchResult();

		                var pageData = httpHelper.GetData(new ResourceLocation(String.Format(SEARCH_URL_TEMPLATE, HttpUtility.UrlEncode(criterion), index)), 35000, USERAGENTS.Default);
		                index++;

                        if (!String.IsNullOrWhiteSpace(pageData))
		                {
		                    partialSearchResult.Results = ParsePageData(pageData);

		                    foreach (var item in partialSearchResult.Results)
		                    {
		                        // Every parsed item is appended, so nothing limits the total to
		                        // count.
		                        result.Results.Add(item);
		                    }
		                }
		            }
		        }
		        catch
		        {}
		    }
		    return result;
		}

		private IList<MovieInfo> ParsePageData(string pageData)
		{
			IList<MovieInfo> results = new List<MovieInfo>();

			// Newlines are removed and double spaces halved so the single-spaced article marker
			// can match.
			pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");

			string pageHeader = pageData + "<article class=\"video-preview\"";
			int index = 0;
            // An item spans from one article marker to the next; the marker added at the end of
            // the page closes the last article.
            string item = StringHelper.JustAfter(pageHeader, "<article class=\"video-preview\"", "<article class=\"video-preview\"");
            while (!String.IsNullOrEmpty(item))
            {
                // The next search starts after this item's text, looked for from where its own
                // search began, so identical article markup earlier on the page is not matched.
                index = pageHeader.IndexOf(item, index) + item.Length;

                var result = new MovieInfo();

                // The thumbnail is the first src value after the word thumbnail inside the
                // article.
                var thumbNail = StringHelper.JustAfter(StringHelper.JustAfter(item, "thumbnail"), "src=\"", "\"");
                if (!String.IsNullOrWhiteSpace(thumbNail))
                {
                    result.ThumnailUrl = HttpUtility.HtmlDecode(thumbNail);
                }

                // The title is trimmed, so a whitespace-only title becomes empty and leaves
                // VideoName unset, which drops the item below.
                var title = StringHelper.JustAfter(item, "title\">", "<").Trim();
                if (!String.IsNullOrEmpty(title))
                {
                    result.VideoName = HttpUtility.HtmlDecode(title);
                    result.Description = HttpUtility.HtmlDecode(title);
                }

                var url = StringHelper.JustAfter(StringHelper.JustAfter(item, "<a "), "href=\"", "\"");
                if (!String.IsNullOrWhiteSpace(url))
                {
                    result.LinkUrl = "http://www.funnyordie.com" + url;
                }

                // Articles lacking a link or a name are skipped, but index has already moved past
                // them.
                if (!String.IsNullOrWhiteSpace(result.LinkUrl) && !String.IsNullOrWhiteSpace(result.VideoName))
                {
                    results.Add(result);
                }

                // The search resumes at index, just past the current article's text.
                item = StringHelper.JustAfter(pageHeader, index, "<article class=\"video-preview\"", "<article class=\"video-preview\"");
            }

			return results;
		}

		/// <summary>
		/// {0} takes the URL-encoded criterion and {1} the page number.
		/// </summary>
		private static string SEARCH_URL_TEMPLATE = "http://www.funnyordie.com/search/a/videos.html?&page={1}&search_term={0}";
	}
}
