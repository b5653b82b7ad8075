using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SELTARIX.Core.Video
{
    /// <summary>
    /// Pairs a site's page URL pattern with its main page, the hosts its streams come from and, for
    /// sites with feeds, the feed URL patterns; all values are fixed at construction.
    /// </summary>
    public class VideoDownloadHandler
    {
        #region Fields
        private List<string> feedUrls;
        #endregion

        #region Properties
        public string Name { get; private set; }
        public string UrlRegExpr { get; private set; }
        public string MainPageUrl { get; private set; }
        public List<string> VideoStreamDomains { get; private set; }
        #endregion

        public VideoDownloadHandler(string name, string urlRegExpr, System.Type type, string mainPageUrl, List<string> videoStreamDomains, List<string> feedUrls)
        {
            this.Name = name;
            this.UrlRegExpr = urlRegExpr;
            this.MainPageUrl = mainPageUrl;
            this.VideoStreamDomains = videoStreamDomains;
            this.feedUrls = feedUrls;
        }

        #region Methods
        public bool Matchs(string url)
        {
            return Regex.IsMatch(url, UrlRegExpr);
        }

        /// <summary>
        /// False when the handler has no feed URL patterns.
        /// </summary>
        public bool FeedMatchs(string url)
        {
            return feedUrls != null && feedUrls.Any(pattern => Regex.IsMatch(url, pattern));
        }
        #endregion
    }
}
