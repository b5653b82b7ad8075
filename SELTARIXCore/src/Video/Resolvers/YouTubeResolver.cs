using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// YouTube: its main page, the hosts its video streams come from, its playlist URLs and its feed
    /// URLs.
    /// </summary>
    public class YouTubeResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.youtube.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "googlevideo.com" };
        public const string PLAYLIST_PATTERN = @"http(?:s)?://(?:www\.|m\.|music\.)?youtube\.com/(?:playlist|watch)\?(?:.*&)?list=(?<id>[\w-]+)";

        /// <summary>
        /// Patterns of YouTube's feed URLs: a channel's, playlist's or user's videos.xml, and the old
        /// GData feeds.
        /// </summary>
        public List<string> GetFeedUrls()
        {
            return new List<string>() {
                @"^https?://(?:www\.)?youtube\.com/feeds/videos\.xml\?(?:channel_id|playlist_id|user)=[\w-]+",
                @"^https?://gdata\.youtube\.com/feeds/(?:api|base)/(?:users|playlists)/[\w-]+",
            };
        }
    }
}
