using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// VBox7: its main page and the hosts its video streams come from.
    /// </summary>
    public class VBox7Resolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://www.vbox7.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "vbox7.com" };
    }
}
