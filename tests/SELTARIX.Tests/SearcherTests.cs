/*
 * Checks each site searcher against pages the local server reads from data/web, since the
 * constructor starts that server and its proxy before any searcher sends a request. Each test runs
 * one SearchVideos call and compares the found items in order: titles, links, thumbnails and
 * durations in whole seconds. The helpers turn a SearchResult into arrays so a single Assert.Equal
 * checks both content and order. Ended bounds the tests that read two pages, so a search that
 * never returns fails the test instead of blocking the run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Models;
using SELTARIX.Core.Video.Search;
using Xunit;

namespace SELTARIX.Tests
{
    public class SearcherTests
    {
        public SearcherTests()
        {
            // Reading Server forces the lazy start in WebStandIn, which also sets the process-wide
            // proxy, so it has to happen before the first searcher sends a request.
            Assert.NotNull(WebStandIn.Server);
        }

        /// <summary>
        /// The array keeps the order of result.Results, so the assertions also check the order in
        /// which the searcher added items.
        /// </summary>
        private static T[] Each<T>(SearchResult result, Func<MovieInfo, T> value) => result.Results.Select(value).ToArray();

        /// <summary>"title | link" of each item found.</summary>
        private static string[] Items(SearchResult result) => Each(result, m => m.VideoName + " | " + m.LinkUrl);

        /// <summary>The search's result; fails when the search has not ended after 20 s.</summary>
        private static SearchResult Ended(Func<SearchResult> search)
        {
            // Task.Wait with a timeout does not cancel the search, so after a timeout it may keep
            // running in the background while the assertion fails.
            var task = Task.Run(search);
            Assert.True(task.Wait(TimeSpan.FromSeconds(20)), "the search did not end");
            return task.Result;
        }

        [Fact]
        public void FlickrReadsItemsOverHttpsAndLeavesOutTheUntitled()
        {
            // Two titled items are expected, so the untitled one on the page must be dropped
            // rather than kept with an empty name.
            var result = new FlickrSearcher().SearchVideos(SearchType.Videos, "cats", 0, 10);
            Assert.Equal(new[] { "Cat & dog", "Second cat" }, Each(result, m => m.VideoName));
            Assert.Equal("https://www.flickr.com/photos/ann/111", result.Results[0].LinkUrl);
            Assert.Equal("https://live.example/111_t.jpg", result.Results[0].ThumnailUrl);
        }

        // Each page holds an untitled item among the others, and ends with a titled one.
        // Searchers that ask for two pages find page 1 in its own PATH?QUERY file and any later
        // page in the PATH file; Bing's page is a PATH?QUERY file, so other queries answer 404.

        [Fact]
        public void AnimeFushigiReadsEpisodesAndTheOgImageOfEachEpisodePage()
        {
            var result = new AnimeFushigiSearcher().SearchVideos(SearchType.Type_All, "cats", 0, 10);
            // The untitled item is missing from this list, and the & in the second title must come
            // through as a plain character.
            Assert.Equal(new[] { "Cats Episode 1 | http://www.animefushigi.com/cats-episode-1", "Cats & Dogs Episode 3 | http://www.animefushigi.com/cats-episode-3" }, Items(result));
            Assert.Equal(new[] { "http://www.animefushigi.com/img/cats-1.jpg", "http://www.animefushigi.com/img/cats-3.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void BingReadsTitleLinkThumbnailAndDuration()
        {
            var result = new BingSearcher().SearchVideos(SearchType.Type_All, "cats", 0, 10);
            Assert.Equal(new[] { "Funny cats | https://www.youtube.com/watch?v=aaaaaaaaaaa", "Cat concert | http://vimeo.com/123" }, Items(result));
            Assert.Equal(new[] { "https://tse.example/th?id=a&w=300", "https://tse.example/b.jpg" }, Each(result, m => m.ThumnailUrl));
            // The durations are in whole seconds: 205 is 3:25, and 3723 is 1:02:03, so hour-long
            // clips must parse their hours field as well.
            Assert.Equal(new[] { 205, 3723 }, Each(result, m => (int)m.Duration.TotalSeconds));
        }

        [Fact]
        public void BingGivesAnEmptyListForATypeItDoesNotServeOrAPageThatAnswers404()
        {
            // Both calls must give an empty Results list and not throw: the first asks for a type
            // this searcher does not handle, and the second asks for a query with no page file, so
            // it gets a 404.
            Assert.Empty(new BingSearcher().SearchVideos(SearchType.Videos, "cats", 0, 10).Results);
            Assert.Empty(new BingSearcher().SearchVideos(SearchType.Type_All, "nothing", 0, 10).Results);
        }

        [Fact]
        public void EspnReadsTwoPagesOfListItems()
        {
            var result = new ESPNSearcher().SearchVideos(SearchType.Videos, "cats", 0, 10);
            // The ids 1, 3 and 4 come from two pages, and id 2 is the untitled item that is left
            // out.
            Assert.Equal(new[] { "Cats at the game | http://espn.go.com/video/clip?id=1", "Mascot cat | http://espn.go.com/video/clip?id=3", "Cat on the pitch | http://espn.go.com/video/clip?id=4" }, Items(result));
            // 125 is 2:05, 3601 is 1:00:01 and 30 is 0:30.
            Assert.Equal(new[] { 125, 3601, 30 }, Each(result, m => (int)m.Duration.TotalSeconds));
            // Index 1 is item id 3, because the untitled id 2 was removed before the list was
            // built.
            Assert.Equal("http://a.espncdn.com/media/3.jpg", result.Results[1].ThumnailUrl);
        }

        [Fact]
        public void FunnyOrDieReadsArticlesWithSiteRelativeLinks()
        {
            var result = new FunnyOrDieSearcher().SearchVideos(SearchType.Videos, "cats", 0, 10);
            // The page gives paths relative to the site, so the searcher has to put the site's
            // host in front of each link.
            Assert.Equal(new[] { "Cats sing | http://www.funnyordie.com/videos/a1/cats-sing", "Cat rap | http://www.funnyordie.com/videos/b3/cat-rap" }, Items(result));
            Assert.Equal(new[] { "http://t.fod4.com/a1.jpg", "http://t.fod4.com/b3.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void GodTubeReadsTwoPagesWithHoursMinutesSeconds()
        {
            // Page 1 lists the untitled item twice in a row.
            var result = Ended(() => new GodTubeSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10));
            Assert.Equal(new[] { "Cats praise | http://www.godtube.com/watch/?v=A1", "Choir cat | http://www.godtube.com/watch/?v=B3", "Cat hymn | http://www.godtube.com/watch/?v=C4" }, Items(result));
            // 205 is 3:25, 3600 is exactly 1:00:00 and 45 is 0:45; the repeated untitled item on
            // page 1 must not add an entry.
            Assert.Equal(new[] { 205, 3600, 45 }, Each(result, m => (int)m.Duration.TotalSeconds));
            Assert.Equal("http://www.godtube.com/img/a1.jpg", result.Results[0].ThumnailUrl);
        }

        [Fact]
        public void LiveLeakKeepsOnlyItemsWhosePageHasAFileSource()
        {
            // view?i=b3 has no "file:" source; every other view page reads the "view" file, which has one.
            var result = new LiveLeakSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10);
            // Only a1 and c4 remain, so an item is dropped when its view page has no file source,
            // even though it has a title.
            Assert.Equal(new[] { "Cat rescue | http://www.liveleak.com/view?i=a1", "Cat & mouse | http://www.liveleak.com/view?i=c4" }, Items(result));
            Assert.Equal(new[] { "http://cdn.liveleak.com/a1.jpg", "http://cdn.liveleak.com/c4.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void MtvReadsItemBlocks()
        {
            var result = new MTVSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10);
            Assert.Equal(new[] { "Cats live | http://www.mtv.com/videos/cats-live/1", "Cat video | http://www.mtv.com/videos/cat-video/3" }, Items(result));
            Assert.Equal(new[] { "http://mtv.example/1.jpg", "http://mtv.example/3.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void MetaCafeReadsTwoPagesByPath()
        {
            var result = new MetaCafeSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10);
            // The ids 11 and 13 come from page 1 and 21 from page 2, so the second page is read
            // after the first and appended to it.
            Assert.Equal(new[] { "Cats jump | http://www.metacafe.com/watch/11/cats_jump/", "Cat tricks | http://www.metacafe.com/watch/13/cat_tricks/", "Cat nap | http://www.metacafe.com/watch/21/cat_nap/" }, Items(result));
            // 65 is 1:05, 3661 is 1:01:01 and 42 is 0:42.
            Assert.Equal(new[] { 65, 3661, 42 }, Each(result, m => (int)m.Duration.TotalSeconds));
            Assert.Equal("http://s.mcstatic.com/11.jpg", result.Results[0].ThumnailUrl);
        }

        [Fact]
        public void MyVideoReadsChannelVideos()
        {
            var result = new MyVideoSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10);
            Assert.Equal(new[] { "Katzen & Hunde | http://www.myvideo.de/filme/katzen-1", "Katzenmusik | http://www.myvideo.de/filme/katzen-3" }, Items(result));
            // 250 is 4:10 and 3630 is 1:00:30.
            Assert.Equal(new[] { 250, 3630 }, Each(result, m => (int)m.Duration.TotalSeconds));
            Assert.Equal(new[] { "http://img.myvideo.de/1.jpg", "http://img.myvideo.de/3.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void NicoVideoReadsVideoItems()
        {
            var result = new NicoVideoSearcher().SearchVideos(SearchType.Regular, "cats", 0, 10);
            // The escaped quote marks around Maru must end up in the title as literal quote
            // characters.
            Assert.Equal(new[] { "Cat \"Maru\" in a box | http://www.nicovideo.jp/watch/sm1", "Neko | http://www.nicovideo.jp/watch/sm3" }, Items(result));
            // 725 is 12:05 and 3600 is 1:00:00.
            Assert.Equal(new[] { 725, 3600 }, Each(result, m => (int)m.Duration.TotalSeconds));
            Assert.Equal(new[] { "http://tn.smilevideo.jp/1.jpg", "http://tn.smilevideo.jp/3.jpg" }, Each(result, m => m.ThumnailUrl));
        }

        [Fact]
        public void RedeRecordReadsListItemsWithTheirDate()
        {
            var result = new RedeRecordSearcher().SearchVideos(SearchType.VIDEO, "cats", 0, 10);
            Assert.Equal(new[] { "Gatos | http://videos.r7.com/gatos/idmedia/1.html", "Gato preto | http://videos.r7.com/gato-preto/idmedia/3.html" }, Items(result));
            Assert.Equal(new[] { "http://img.r7.com/1.jpg", "http://img.r7.com/3.jpg" }, Each(result, m => m.ThumnailUrl));
            // Published is compared as a date only, so the searcher must leave its time part at
            // midnight.
            Assert.Equal(new DateTime(2014, 3, 5), result.Results[0].Published);
        }

        [Fact]
        public void RutubeReadsTwoPagesOfJson()
        {
            // Page 1 gives two videos the same author object, so the text from its id to the next repeats.
            var result = Ended(() => new RutubeSearcher().SearchVideos(SearchType.VIDEO, "cats", 0, 10));
            Assert.Equal(new[] { "Cats & boxes | http://rutube.ru/video/a1b2", "Cat nap | http://rutube.ru/video/c3d4", "Kitten | http://rutube.ru/video/e5f6" }, Items(result));
            // 125 is 2:05, 3600 is 1:00:00 and 60 is 1:00.
            Assert.Equal(new[] { 125, 3600, 60 }, Each(result, m => (int)m.Duration.TotalSeconds));
            Assert.Equal("http://pic.rutube.ru/a1b2.jpg", result.Results[0].ThumnailUrl);

            // 20 results a page: startIndex 20 starts at page 2 (a page past 2 reads the PATH file).
            Assert.Equal(new[] { "Kitten", "Old cat" }, Each(new RutubeSearcher().SearchVideos(SearchType.VIDEO, "cats", 20, 10), m => m.VideoName));
        }
    }
}
