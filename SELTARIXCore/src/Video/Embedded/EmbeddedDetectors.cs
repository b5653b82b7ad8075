/*
 * Supplies the set of embedded-video detectors, one each for YouTube, Vimeo, Dailymotion and VK.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Embedded
{
    public static class EmbeddedDetectors
    {
        public static List<IEmbeddedDetector> Detectors
        {
            // Each read builds fresh instances, so callers never share detector state such as
            // accumulated links.
            get
            {
                return new List<IEmbeddedDetector>()
                {
                    new YouTubeEmbeddedDetector() ,
                    new VimeoEmbeddedDetector() ,
                    new DailyMotionEmbeddedDetector() ,
                    new VKEmbeddedDetector()
                };
            }
        }
    }
}
