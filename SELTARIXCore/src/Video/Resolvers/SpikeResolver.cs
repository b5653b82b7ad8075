using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Spike: its main page and the hosts its video streams come from.
    /// </summary>
    public class SpikeResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.spike.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "mtvnservices.com" };
    }
}
