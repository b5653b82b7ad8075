/*
 * Holds descriptive data for one video or live stream as plain settable properties, with nested
 * logo, metadata and mirror objects, so callers fill it property by property.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.VideoPlex
{
    public class APIVideoInfo
    {
        public string website { get; set; }
        public bool isAdult { get; set; }
        public APISiteLogos websiteLogos { get; set; }
        public string title { get; set; }
        public string uploadDate { get; set; }
        public string originalUrl { get; set; }
        public string type { get; set; }
        public APIVideoMetaData metaData { get; set; }
        /// <summary>
        /// No initializer, so this stays null until assigned; code that iterates it must set or
        /// check it first.
        /// </summary>
        public List<APIVideoMirror> mirrors { get; set; }
        public string cookieForDownload { get; set; }

        /// <summary>
        /// Lets instances be created without arguments and then filled through the setters.
        /// </summary>
        public APIVideoInfo() { }
        // For video.
        public string videoUrl { get; set; }
        public string videoType { get; set; }
        public string playPath { get; set; }
        public string swfPlayerUrl { get; set; }
        public int quality { get; set; }
        public string thumbnailUrl { get; set; }
        public int duration { get; set; }
        public string resolution { get; set; }

        // For live.
        public bool isLive { get; set; }
    }
}
