using System.Linq;
using SELTARIX.Core.Video.Embedded;
using Xunit;

namespace SELTARIX.Tests
{
    public class EmbeddedDetectorTests
    {
        public EmbeddedDetectorTests()
        {
            Assert.NotNull(WebStandIn.Server);
        }

        // One page embeds two videos of each site; each detector finds its own two and the title.
        [Theory]
        [InlineData("YouTubeEmbeddedDetector", "http://www.youtube.com/watch?v=dQw4w9WgXcQ", "http://www.youtube.com/watch?v=9bZkp7q19f0")]
        [InlineData("VimeoEmbeddedDetector", "http://vimeo.com/76979871", "http://vimeo.com/1084537")]
        [InlineData("DailyMotionEmbeddedDetector", "http://www.dailymotion.com/video/x7tgad0", "http://www.dailymotion.com/video/x5e9eog")]
        [InlineData("VKEmbeddedDetector", "http://vk.com/video-22822305_456239018", "http://vk.com/video1_2")]
        public void DetectorFindsTheTwoVideosOfItsSiteAndThePageTitle(string detector, string first, string second)
        {
            var found = EmbeddedDetectors.Detectors.Single(d => d.GetType().Name == detector);
            found.ProcessUrl("http://blog.example/cats.html");
            Assert.Equal(new[] { first, second }, found.Links);
            Assert.Equal("Cat videos", found.Title);
        }
    }
}
