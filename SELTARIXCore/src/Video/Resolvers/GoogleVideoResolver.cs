using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Google Video: its main page and the hosts its video streams come from.
    /// </summary>
    public class GoogleVideoResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://video.google.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "vp.video.google.com" };
    }
}
