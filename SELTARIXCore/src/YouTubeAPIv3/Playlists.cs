/*
 * Plain data classes whose lowercase properties mirror the JSON keys of playlist and playlist-item
 * responses. A PlaylistsResultRootObject carries page info and a list of PlaylistsResultItem
 * entries, each with an item count and a snippet. PlayListItemItem keeps its id untyped, since the
 * id can hold either a plain value or a nested object, and derives VideoId from the id's text.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.YouTubeAPIv3
{
    public class PlayListItemResourceId
    {
        public string kind { get; set; }
        public string videoId { get; set; }
    }

    public class PlayListItemItem
    {
        public string kind { get; set; }
        public string etag { get; set; }
        public object id { get; set; }

        /// <summary>
        /// Nothing is cached: each read turns id into text and scans it again, and a null id yields
        /// null.
        /// </summary>
        public string VideoId
        {
            get
            {
                string result = null;
                if (id != null)
                {
                    string idStr = id.ToString();
                    // Only an exact youtube#searchResult kind whose id text contains videoId uses
                    // the videoId marker; any other kind, including null, falls to the lowercase
                    // id marker, which cannot match inside videoId.
                    if (kind!=null && kind.Equals("youtube#searchResult") && idStr.Contains("videoId"))
                    {
                        result = Helpers.StringHelper.JustAfter(idStr, "videoId\": \"", "\"");
                    }
                    else
                    {
                        result = Helpers.StringHelper.JustAfter(idStr, "id\": \"", "\"");
                    }
                }
                return result;
            }
        }
        public PlayListItemSnippet snippet { get; set; }
    }

    public class ItemId
    {
        public string kind { get; set; }
        public string videoId { get; set; }
    }

    public class PlaylistsResultContentDetails
    {
        public int itemCount { get; set; }
    }

    public class PlaylistsResultItem
    {
        public string kind { get; set; }
        public string etag { get; set; }
        public string id { get; set; }
        public PlaylistsResultContentDetails contentDetails { get; set; }
        public KeywordResultPlaylistSnippet snippet { get; set; }
    }

    public class PlaylistsResultRootObject
    {
        public string kind { get; set; }
        public string etag { get; set; }
        public PageInfo pageInfo { get; set; }
        public List<PlaylistsResultItem> items { get; set; }
    }
}
