using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// CollegeHumor: its main page and the hosts its video streams come from.
    /// </summary>
    public class CollegeHumorResolver : BaseResolver
    {
        public static readonly ResourceLocation MainPageOfServer = new ResourceLocation("http://www.collegehumor.com/");
        public static readonly List<string> VIDEO_STREAM_DOMAINS = new List<string>() { "cvcdn.com" };
    }
}
