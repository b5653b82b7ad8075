/*
 * Checks that VideoDownloadExtension maps a URL to a handler by the handler's Name. Page URLs,
 * stream hosts, feed URLs and playlist URLs each have their own lookup. Plain text gets no
 * handler, and a URL that no site claims falls back to VideoPlex.
 */
using SELTARIX.Core.Video;
using Xunit;

namespace SELTARIX.Tests
{
    public class VideoHandlerTests
    {
        /// <summary>
        /// The last row has a URL that matches none of the sites, so it shows that any well-formed
        /// URL without a matching site goes to VideoPlex.
        /// </summary>
        [Theory]
        [InlineData("https://www.youtube.com/watch?v=dQw4w9WgXcQ", "YouTube")]
        [InlineData("https://vimeo.com/76979871", "Vimeo")]
        [InlineData("https://www.dailymotion.com/video/x8abc12", "DailyMotion")]
        [InlineData("http://www.metacafe.com/watch/11395836/funny_cats/", "Meta Cafe")]
        [InlineData("https://twitter.com/ap/status/1234567890", "Twitter")]
        [InlineData("https://www.instagram.com/reel/Cx1_ab-2/", "Instagram")]
        [InlineData("http://www.example.org/media/clip.mp4", "VideoPlex")]
        public void GetHandlerByURLPicksTheSiteAndFallsBackToVideoPlex(string url, string name)
        {
            Assert.Equal(name, VideoDownloadExtension.GetHandlerByURL(url).Name);
        }

        [Fact]
        public void GetHandlerByURLGivesNullForTextThatIsNoUrl()
        {
            // Text that does not parse as a URL gets null, not the VideoPlex fallback.
            Assert.Null(VideoDownloadExtension.GetHandlerByURL("just some words"));
        }

        [Fact]
        public void GetHandlerByStreamURLFindsTheSiteByItsStreamHost()
        {
            // The stream host is not the site's own domain, so this lookup needs its own host
            // matching.
            Assert.Equal("YouTube", VideoDownloadExtension.GetHandlerByStreamURL("https://rr3---sn-4g5e.googlevideo.com/videoplayback?id=1").Name);
        }

        [Fact]
        public void GetHandlerFeedByURLTakesYouTubeFeedsButNotPages()
        {
            Assert.Equal("YouTube", VideoDownloadExtension.GetHandlerFeedByURL("https://www.youtube.com/feeds/videos.xml?channel_id=UC_x5XG1OV2P6uZZ5FSM9Ttw").Name);
            // The feed lookup takes only the feed path: a watch page on the same host gives null.
            Assert.Null(VideoDownloadExtension.GetHandlerFeedByURL("https://www.youtube.com/watch?v=dQw4w9WgXcQ"));
        }

        [Theory]
        [InlineData("https://www.youtube.com/playlist?list=PLx0sYbCqOb8TBPRdmBHs5Iftvv9TPboYG", "YouTube")]
        [InlineData("https://vimeo.com/channels/staffpicks", "Vimeo")]
        [InlineData("https://www.dailymotion.com/playlist/x6hynp", "DailyMotion")]
        [InlineData("https://soundcloud.com/some-artist/sets/best-of", "SoundCloud")]
        [InlineData("https://vimeo.com/76979871", null)]
        public void GetPlaylistDownloaderPicksThePlaylistSite(string url, string name)
        {
            // The ?. turns a null handler into a null name, which matches the null row.
            Assert.Equal(name, VideoDownloadExtension.GetPlaylistDownloader(url)?.Name);
        }
    }
}
