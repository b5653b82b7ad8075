using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// The VideoPlex service: its main page and the sites it serves. Its streams come from the sites
    /// it serves, so it names no stream hosts of its own.
    /// </summary>
    public class VideoPlexResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://videoplex.seltarix.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = null;
        public const string SupportedSites = @"^(?:https?://)?(?:[\w-]+\.)*(?:ted\.com|tiktok\.com|bilibili\.com|rumble\.com|streamable\.com|bitchute\.com)/";
    }
}
