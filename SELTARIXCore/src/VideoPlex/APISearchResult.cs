/*
 * Describes one search hit: title, description, thumbnail, duration, URL and upload date as a
 * string. It also carries group details, namely id, size and whether it is a user or playlist
 * group, plus HD and live flags.
 */
namespace SELTARIX.Core.VideoPlex
{
    public class APISearchResult
    {
        public string title { get; set; }
        public string description { get; set; }
        public string thumbnailUrl { get; set; }
        public int duration { get; set; }
        public string url { get; set; }
        public string uploadDate { get; set; }
        public string groupId { get; set; }
        public int groupSize { get; set; }
        public bool isUserGroup { get; set; }
        public bool isPlaylistGroup { get; set; }
        public bool isHD { get; set; }
        public bool isLive { get; set; }
    }
}
