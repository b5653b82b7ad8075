using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Star TV: its main page and the hosts its video streams come from.
    /// </summary>
    public class StarTVResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.startv.com.tr/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "startv.com.tr" };
    }
}
