using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// MySpace: its main page and the hosts its video streams come from.
    /// </summary>
    public class MySpaceResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://myspace.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "myspacecdn.com" };
    }
}
