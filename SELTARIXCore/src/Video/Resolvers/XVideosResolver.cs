using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// XVideos: its main page and the hosts its video streams come from.
    /// </summary>
    public class XVideosResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://www.xvideos.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "xvideos-cdn.com" };
    }
}
