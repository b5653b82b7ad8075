using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// South Park Studios: its main page and the hosts its video streams come from.
    /// </summary>
    public class SouthParkStudiosResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://southpark.cc.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "mtvnservices.com" };
    }
}
