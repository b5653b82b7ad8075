/*
 * Searches Flickr for videos through its JSON REST search, after first scraping a key from the
 * public search page. SearchVideos loads that page, pulls the site or api key, then requests one
 * or two result pages of 20 and passes each response, with the key, to ParsePageData.
 * ParsePageData splits the JSON text on "id": markers and, for every id found, makes one more
 * request for that photo's sizes to get a thumbnail, so a full page can cost 20 extra requests.
 * Only entries with a link and a title are kept, and the total is capped at 40.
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
	public class FlickrSearcher : IVideoSearcher
	{
	    public string Name
	    {
	        get { return "flickr.com"; }
	    }
	    public SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count)
		{
		    var result = new SearchResult { Results = new List<MovieInfo>() };

		    if (type == SearchType.Videos)
		    {
		        var httpHelper = new HttpHelper();

		        // This fetch and the key lookup sit outside the try block, so an exception thrown
		        // here is not caught by this method.
		        var basePageData = httpHelper.GetData(new ResourceLocation(String.Format(BASE_URL_TEMPLATE, HttpUtility.UrlEncode(criterion))), 35000, USERAGENTS.Default);
		        var apikey = StringHelper.JustAfter(basePageData, "site_key\":\"", "\"");

                // The site_key value is preferred and api_key is the fallback; if neither is found
                // the key stays empty and is still sent in every request.
                if (string.IsNullOrEmpty(apikey))
                {
                    apikey = StringHelper.JustAfter(basePageData, "api_key\":\"", "\"");
                }

		        // Any exception in the page loop is swallowed; items already added stay in result
		        // and are returned.
		        try
		        {
                    // One page when fewer than 40 items are asked for, two otherwise; each page
                    // holds at most 20 because of per_page=20 in the search template.
                    var pageCount = count < 40 ? 1 : 2;
                    // Page numbers start at 1: startIndex 0 gives page 1, 20 gives 2 and 45 gives
                    // 3.
                    var index = startIndex / 20 + 1;

		            for (var i = 0; i < pageCount; i++)
		            {
		                var partialSearchResult = new SearchResult();

		                // The key fills the {2} slot of the search template, next to the encoded
		                // criterion and the page number.
		                var pageData = httpHelper.GetData(new ResourceLocation(String.Format(SEARCH_URL_TEMPLATE, HttpUtility.UrlEncode(criterion), index, apikey)), 35000, USERAGENTS.Default);
		                index++;

                        if (!String.IsNullOrWhiteSpace(pageData))
		                {
		                    partialSearchResult.Results = ParsePageData(pageData, apikey);

		                    foreach (var item in partialSearchResult.Results)
		                    {
		                        // Once 40 items are held, the rest of this page is dropped, though
		                        // the second page is still requested.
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

		private IList<MovieInfo> ParsePageData(string pageData, string apikey)
		{
			IList<MovieInfo> results = new List<MovieInfo>();

			pageData = pageData.Replace("\n", string.Empty).Replace("  ", " ");

			string pageHeader = pageData + "\"id\":";
			int index = 0;
		    // Each item is the text between one "id": marker and the next; the marker added at the
		    // end of the page closes the last one.
		    string item = StringHelper.JustAfter(pageHeader, "\"id\":", "\"id\":");
            while (!String.IsNullOrEmpty(item))
            {
                // The next search starts after this item's text, looked for from where its own
                // search began, so identical item text earlier on the page is not matched.
                index = pageHeader.IndexOf(item, index) + item.Length;

                var result = new MovieInfo();
                // The item text begins right after an "id": marker, so for "id":"123" the first
                // quoted value is 123.
                var videoId = StringHelper.JustAfter(item, "\"", "\"");

                if (!String.IsNullOrEmpty(videoId))
                {
                    var helper = new HttpHelper();
                    var thumbnailUrl = string.Format(THUMBNAIL_URL_TEMPLATE, videoId, apikey);
                    // A fresh request per item fetches the sizes listing for that id, using the
                    // same key as the search.
                    var sizesData = helper.GetData(new ResourceLocation(thumbnailUrl), 35000, USERAGENTS.Default);
                    // The thumbnail is the text after the Thumbnail label and its source field,
                    // from "https:" up to the next "<"; the prefix is put back because the search
                    // marker itself removes it.
                    var thumbNail = "https:" + StringHelper.JustAfter(StringHelper.JustAfter(StringHelper.JustAfter(sizesData, "Thumbnail"), "source"), "https:", "<");
                    if (!string.IsNullOrWhiteSpace(thumbNail))
                    {
                        thumbNail = thumbNail.Replace("\\", "");
                        result.ThumnailUrl = HttpUtility.HtmlDecode(thumbNail);
                    }

                    var title = StringHelper.JustAfter(item, "title\":\"", "\"");
                    if (!String.IsNullOrEmpty(title))
                    {
                        result.VideoName = HttpUtility.HtmlDecode(title);
                        result.Description = HttpUtility.HtmlDecode(title);
                    }

                    var owner = StringHelper.JustAfter(item, "owner\":\"", "\"");
                    var link = "https://www.flickr.com/photos/" + owner + "/" + videoId;
                    if (!String.IsNullOrWhiteSpace(link))
                    {
                        result.LinkUrl = link;
                    }
                    
                    if (!String.IsNullOrWhiteSpace(result.LinkUrl) && !String.IsNullOrWhiteSpace(result.VideoName))
                    {
                        results.Add(result);
                    }
                }

                // The search resumes at index, just past the current item's text.
                item = StringHelper.JustAfter(pageHeader, index, "\"id\":", "\"id\":");
            }

			return results;
		}

        /// <summary>
        /// {0} takes the URL-encoded criterion; this page is read only to find the key.
        /// </summary>
        private static string BASE_URL_TEMPLATE = "https://www.flickr.com/search/?text={0}";

        // url format {0} => CRITERIA, {1} => PAGE_INDEX
        private static string SEARCH_URL_TEMPLATE = "https://api.flickr.com/services/rest?per_page=20&page={1}&content_type=7&text={0}&safe_search=1&media=videos&sort=relevance&method=flickr.photos.search&csrf=&api_key={2}&format=json&hermes=1&hermesClient=1&reqId=4fymycx&nojsoncallback=1";
        /// <summary>
        /// {0} takes the photo id and {1} the key, the reverse of the order in the search template.
        /// </summary>
        private static string THUMBNAIL_URL_TEMPLATE = "https://www.flickr.com/services/api/render?method=flickr.photos.getSizes&api_key={1}&photo_id={0}&format=json&nojsoncallback=1";
	}
}
