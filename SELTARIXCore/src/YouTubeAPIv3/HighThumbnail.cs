namespace SELTARIX.Core.YouTubeAPIv3
{
    public class HighThumbnail
    {
        public string url { get; set; }
        public int width { get; set; }
        public int height { get; set; }
    }
}
