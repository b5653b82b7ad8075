using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Twitter: its main page and the hosts its video streams come from.
    /// </summary>
    public class TwitterResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://twitter.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "video.twimg.com" };
    }
}
