using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Meta Cafe: its main page and the hosts its video streams come from.
    /// </summary>
    public class MetaCafeResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.metacafe.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "mcstatic.com" };
    }
}
