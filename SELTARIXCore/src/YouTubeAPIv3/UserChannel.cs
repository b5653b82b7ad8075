/*
 * Data classes for a channel's content details, where RelatedPlaylists holds one string per
 * special list, such as uploads or likes, next to a googlePlusUserId value.
 */
namespace SELTARIX.Core.YouTubeAPIv3
{
    public class RelatedPlaylists
    {
        public string watchLater { get; set; }
        public string watchHistory { get; set; }
        public string likes { get; set; }
        public string favorites { get; set; }
        public string uploads { get; set; }
    }

    public class UserChannelsResultContentDetails
    {
        public RelatedPlaylists relatedPlaylists { get; set; }
        public string googlePlusUserId { get; set; }
    }
}
