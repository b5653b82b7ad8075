using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// AOL: its main page and the hosts its video streams come from.
    /// </summary>
    public class AOLResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://on.aol.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "aolcdn.com" };
    }
}
