using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// VK: its main page and the hosts its video streams come from.
    /// </summary>
    public class VkVideoResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://vk.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "vkuser.net", "userapi.com" };
    }
}
