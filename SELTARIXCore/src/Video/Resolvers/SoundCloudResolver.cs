using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// SoundCloud: its main page and the hosts its video streams come from.
    /// </summary>
    public class SoundCloudResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("https://soundcloud.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "sndcdn.com" };
    }
}
