using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Tube8: its main page and the hosts its video streams come from.
    /// </summary>
    public class Tube8Resolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://www.tube8.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "t8cdn.com" };
    }
}
