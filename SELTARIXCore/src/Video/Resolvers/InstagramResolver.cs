using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Instagram: its main page and the hosts its video streams come from.
    /// </summary>
    public class InstagramResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://www.instagram.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "cdninstagram.com" };
    }
}
