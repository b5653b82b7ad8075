/*
 * Searches espn.com for videos by downloading several result pages and scraping each page's HTML
 * into MovieInfo entries. SearchVideos turns the start index into a page number and fetches
 * consecutive pages through HttpHelper. It hands each page's text to ParsePageData, which walks
 * the video list items and keeps those that have both a link and a title. Items from all pages go
 * into one list capped at 40, and any exception during fetching or parsing ends the search with
 * whatever was already gathered.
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
	public class ESPNSearcher : IVideoSearcher
	{
	    public string Name
	    {
	        get { return "espn.com"; }
	    }
	    public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count)
		{
		    var result = new SearchResult {Results = new List<MovieInfo>()};

		    if (type == SearchType.Videos)
		    {
		        var httpHelper = new HttpHelper();

		        // Any exception from a fetch or parse is swallowed; items already added stay in
		        // result, which is then returned as it stands.
		        try
		        {
		            // Two pages are read when fewer than 40 items are asked for and three
		            // otherwise; count only chooses the page count.
		            var pageCount = count < 40 ? 2 : 3;
		            // Pages are taken as 20 items each, so startIndex 0 gives page 1 and
		            // startIndex 45 gives 45/20+1 = 3.
		            var index = startIndex/20 + 1;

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
		                        // Once 40 items are held, the rest of this page is dropped; the
		                        // outer loop still fetches the remaining pages but adds nothing
		                        // from them.
		                        if (result.Results.Count >= 40)
		                        {
		                            break;
		                        }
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

			// Newlines are removed and double spaces halved in one left-to-right pass so the
			// single-spaced markers below can match; a run of four spaces still ends up as two.
			pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");

			// Only the first ordered list on the page is searched for video items.
			string pageHeader = StringHelper.JustAfter(pageData, "<ol>", "</ol>");
			int index = 0;
		    string item = StringHelper.JustAfter(pageHeader, "<li class=\"result video-result\">", "</li>");
            while (!String.IsNullOrEmpty(item))
            {
                // The next search starts after this item's text, looked for from where its own
                // search began, so identical item markup earlier on the page is not used.
                index = pageHeader.IndexOf(item, index) + item.Length;

                var result = new MovieInfo();

                var thumbNail = StringHelper.JustAfter(item, "<img src=\"", "\"");
                if (!String.IsNullOrWhiteSpace(thumbNail))
                {
                    result.ThumnailUrl = HttpUtility.HtmlDecode(thumbNail);
                }

                // The title is the link text of the first anchor after the h3 heading, and it also
                // fills Description.
                var title = StringHelper.JustAfter(StringHelper.JustAfter(StringHelper.JustAfter(item, "<h3>"), "href=\""), ">", "<");
                if (!String.IsNullOrEmpty(title))
                {
                    result.VideoName = HttpUtility.HtmlDecode(title);
                    result.Description = HttpUtility.HtmlDecode(title);
                }

                var url = StringHelper.JustAfter(StringHelper.JustAfter(item, "\"list-thumb\""), "href=\"", "\"");
                if (!String.IsNullOrWhiteSpace(url))
                {
                    result.LinkUrl = url;
                }

                // "2:05" gives 2*60+5 = 125 seconds and "1:02:03" gives 3600+120+3 = 3723; any
                // other number of parts leaves Duration unset, and a non-numeric part throws into
                // the empty catch, which also leaves it unset.
                var durationStr = StringHelper.JustAfter(item, "vid-time\">", "<");
                if (!String.IsNullOrEmpty(durationStr))
                {
                    try
                    {
                        var array = durationStr.Split(Convert.ToChar(":"));
                        if (array.Length == 2)
                        {
                            result.Duration = TimeSpan.FromSeconds(Convert.ToInt32(array[0]) * 60 + Convert.ToInt32(array[1]));
                        }
                        else if (array.Length == 3)
                        {
                            result.Duration = TimeSpan.FromSeconds(Convert.ToInt32(array[0]) * 60 * 60 + Convert.ToInt32(array[1]) * 60 + Convert.ToInt32(array[2]));
                        }
                    }
                    catch { }
                }

                // Items lacking a link or a name are skipped, but index has already moved past
                // them, so the scan continues.
                if (!String.IsNullOrWhiteSpace(result.LinkUrl) && !String.IsNullOrWhiteSpace(result.VideoName))
                {
                    results.Add(result);
                }

                // The search resumes at index, just past the current item's text.
                item = StringHelper.JustAfter(pageHeader, index, "<li class=\"result video-result\">", "</li>");
            }

			return results;
		}

		// url format {0} => CRITERIA, {1} => PAGE_INDEX
		private static string SEARCH_URL_TEMPLATE = "http://search.espn.go.com/results?searchString={0}&start={1}&dims=6";
	}
}
