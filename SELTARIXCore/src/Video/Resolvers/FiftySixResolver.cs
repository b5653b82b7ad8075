using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// 56.com: its main page and the hosts its video streams come from.
    /// </summary>
    public class FiftySixResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.56.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { ".56.com" };
    }
}
