/*
 * Thumbnail data classes: each size holds a url with pixel width and height, and
 * PlayListItemThumbnails groups one reference per size.
 */
namespace SELTARIX.Core.YouTubeAPIv3
{
    public class DefaultThumbnail
    {
        public string url { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }

    public class StandardThumbnail
    {
        public string url { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }

    public class PlayListItemThumbnails
    {
        /// <summary>
        /// The @ prefix lets the C# keyword default serve as the property name.
        /// </summary>
        public DefaultThumbnail @default { get; set; }
        public MediumThumbnail medium { get; set; }
        public HighThumbnail high { get; set; }
        public StandardThumbnail standard { get; set; }
        public Maxres maxres { get; set; }
    }
}
