using System;
using System.Linq;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Video.Search;
using Xunit;

namespace SELTARIX.Tests
{
    public class SearcherTests
    {
        public SearcherTests()
        {
            Assert.NotNull(WebStandIn.Server);
        }

        private static string[] Titles(SearchResult result) => result.Results.Select(m => m.VideoName).ToArray();

        [Fact]
        public void FlickrReadsItemsOverHttpsAndLeavesOutTheUntitled()
        {
            var result = new FlickrSearcher().SearchVideos(SearchType.Videos, "cats", 0, 10);
            Assert.Equal(new[] { "Cat & dog", "Second cat" }, Titles(result));
            Assert.Equal("https://www.flickr.com/photos/ann/111", result.Results[0].LinkUrl);
            Assert.Equal("https://live.example/111_t.jpg", result.Results[0].ThumnailUrl);
        }
    }
}
