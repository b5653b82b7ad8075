using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Vimeo: its main page and the hosts its video streams come from.
    /// </summary>
    public class VimeoResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://vimeo.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "vimeocdn.com" };
    }
}
