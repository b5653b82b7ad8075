using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// Twitch: its main page and the hosts its video streams come from.
    /// </summary>
    public class TwitchResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://www.twitch.tv/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "ttvnw.net", "jtvnw.net" };
    }
}
