/*
 * Carries descriptive metadata for a video as strings, such as title, subtitle, rating, tags,
 * producer, provider, video URL, author, artist and genre, with the year as an integer.
 */
namespace SELTARIX.Core.VideoPlex
{
    public class APIVideoMetaData
    {
        public string title { get; set; }
        public string subTitle { get; set; }
        public string rating { get; set; }
        public string tags { get; set; }
        public string producer { get; set; }
        public string comment { get; set; }
        public string contentProvider { get; set; }
        public string videoUrl { get; set; }
        public string authorName { get; set; }
        public string artist { get; set; }
        public string genre { get; set; }
        public int year { get; set; }
    }
}
