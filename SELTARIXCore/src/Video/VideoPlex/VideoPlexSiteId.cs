/*
 * A settable pair holding a site's name and its URL pattern string.
 */
using System.Web;
using System.Xml.Serialization;

namespace SELTARIX.Core.Video.VideoPlex
{
    public class VideoPlexSiteId
    {
        public string SiteName { get; set; } 
        public string UrlPattern { get; set; }

    }

}
