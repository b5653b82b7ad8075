/*
 * Data classes for one subscription entry: SubscriptionItem wraps a snippet with title,
 * description, thumbnails and two separate channel ids, one on the snippet itself and one inside
 * resourceId, which nothing here relates.
 */
namespace SELTARIX.Core.YouTubeAPIv3
{
    public class SubscriptionsResourceId
    {
        public string kind { get; set; }
        public string channelId { get; set; }
    }

    public class SubscriptionSnippet
    {
        public string publishedAt { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public SubscriptionsResourceId resourceId { get; set; }
        public string channelId { get; set; }
        public ChannelsResultThumbnails thumbnails { get; set; }
    }

    public class SubscriptionItem
    {
        public string kind { get; set; }
        public string etag { get; set; }
        public string id { get; set; }
        public SubscriptionSnippet snippet { get; set; }
    }
}
