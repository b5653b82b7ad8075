using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SELTARIX.Core.Conversion;
using SELTARIX.Core.Enums;
using SELTARIX.Core.ErrorManagement;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Models;
using SELTARIX.Core.Tasks;
using SELTARIX.Core.Types;
using SELTARIX.Core.Video.Cache;
using SELTARIX.Core.YouTubeAPIv3;
using Xunit;

namespace SELTARIX.Tests
{
    public class CoreModelTests
    {
        [Fact]
        public void AddSubProfilesLinksParentAndInheritsOnlyMissingIcons()
        {
            var parent = new ProfileGroup { Icon = (ProfileGroupIcon)2 };
            var plain = new ProfileGroup();
            var own = new ProfileGroup { Icon = (ProfileGroupIcon)3 };
            var list = new List<ProfileGroup> { plain, own };

            Assert.Same(parent, parent.AddSubProfiles(list));
            Assert.Same(list, parent.Groups);
            Assert.Same(parent, plain.Parent);
            Assert.Same(parent, own.Parent);
            Assert.Equal((ProfileGroupIcon)2, plain.Icon);
            Assert.Equal((ProfileGroupIcon)3, own.Icon);
        }

        [Fact]
        public void CanConvertRefusesAudioForVideoFormatAndAllowsAnyWithoutFormat()
        {
            Assert.False(SupportedFormats.CanConvert("song.MP3", new VideoConversionProfile { FileFormat = "MP4" }));
            Assert.True(SupportedFormats.CanConvert("clip.avi", new VideoConversionProfile { FileFormat = "mp4" }));
            Assert.True(SupportedFormats.CanConvert("song.mp3", new VideoConversionProfile()));
        }

        [Fact]
        public void LogItemMessageFallsBackAndToStringAppendsException()
        {
            var item = new LogItem { Description = "disk full" };
            Assert.Equal("disk full", item.Message);
            Assert.EndsWith(" > disk full", item.ToString());

            item.Exception = new InvalidOperationException("boom");
            Assert.Equal("boom", item.Message);
            Assert.EndsWith(" > disk full >> Exception: boom", item.ToString());
        }

        [Fact]
        public void LimitedQueueDropsOldestAtCapacityAndEmptyGivesDefault()
        {
            var queue = new LimitedQueue<string>(3);
            foreach (var s in new[] { "A", "B", "C", "D" }) queue.Enqueue(s);
            Assert.Equal(new[] { "B", "C", "D" }, queue);
            Assert.Equal("B", queue.Lookup());
            Assert.Equal("B", queue.Dequeue());
            Assert.Equal(2, queue.Count);

            var empty = new LimitedQueue<string>(1);
            Assert.Null(empty.Dequeue());
            Assert.Null(empty.Lookup());
        }

        private static TaskGroup Group(params TaskStatus[] statuses)
        {
            var group = new TaskGroup();
            foreach (var status in statuses) group.Add(new Task { Status = status, Caption = status.ToString() });
            return group;
        }

        [Fact]
        public void TaskGroupStatusFollowsPriorityAndCaptionJoinsSubtasks()
        {
            Assert.Equal(TaskStatus.Ended, Group().Status);
            Assert.Equal(TaskStatus.Ended, Group(TaskStatus.Ended, TaskStatus.Ended).Status);
            Assert.Equal(TaskStatus.EndedWithError, Group(TaskStatus.Canceled, TaskStatus.EndedWithError).Status);
            Assert.Equal(TaskStatus.Canceled, Group(TaskStatus.Canceled, TaskStatus.Ended).Status);
            Assert.Equal(TaskStatus.NeedToPrepare, Group(TaskStatus.NeedToPrepare, TaskStatus.NeedToPrepare).Status);
            Assert.Equal(TaskStatus.Downloading, Group(TaskStatus.NeedToPrepare, TaskStatus.Ended).Status);
            Assert.Equal("\\ Ended\\ Canceled", Group(TaskStatus.Ended, TaskStatus.Canceled).GroupCaption);
        }

        [Fact]
        public void VideoCacheItemLocksByLockerAndWorksOnItsFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[123]);
            var item = new VideoCacheItem("http://example.com/v", file);
            object a = new object(), b = new object();

            item.Lock(a);
            item.Lock(a);
            item.Lock(b);
            item.Release(a);
            Assert.True(item.Locked);
            item.Release(b);
            Assert.False(item.Locked);

            item.SetActualFileSize();
            Assert.Equal(123, item.LocalFileSize);
            item.RemoveLocalFile();
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void PlayListItemVideoIdFromSearchResultAndPlaylistItem()
        {
            var search = JsonConvert.DeserializeObject<PlayListItemItem>(
                "{\"kind\":\"youtube#searchResult\",\"id\":{\"kind\":\"youtube#video\",\"videoId\":\"abc123\"}}");
            Assert.Equal("abc123", search.VideoId);

            var item = JsonConvert.DeserializeObject<PlayListItemItem>(
                "{\"kind\":\"youtube#playlistItem\",\"id\":{\"kind\":\"youtube#video\",\"id\":\"xyz789\"}}");
            Assert.Equal("xyz789", item.VideoId);
        }

        [Fact]
        public void F4MResourceLocationKeepsRelativeLocationByProtocol()
        {
            var rel = new ResourceLocation("http://example.com/rel");
            var hds = new F4MResourceLocation("http://example.com/a.f4m", rel, F4MProtocol.HDS, 3);
            Assert.Same(rel, hds.ManifestLocation);
            Assert.Null(hds.M3U8Location);
            Assert.Equal(3, hds.VideoStreamQuality);
            Assert.Equal("http://example.com/a.f4m", hds.URL);

            var m3u8 = new F4MResourceLocation("http://example.com/a.m3u8", rel, F4MProtocol.M3U8);
            Assert.Same(rel, m3u8.M3U8Location);
            Assert.Null(m3u8.ManifestLocation);

            var other = new F4MResourceLocation("http://example.com/a", rel, F4MProtocol.Undefined);
            Assert.Null(other.ManifestLocation);
            Assert.Null(other.M3U8Location);
        }

        [Fact]
        public void SliceWithNegativeEndCountsFromTheEnd()
        {
            Assert.Equal(new[] { 2, 3 }, new[] { 1, 2, 3, 4 }.Slice(1, -1));
            Assert.Equal(new[] { 3, 4 }, new[] { 1, 2, 3, 4 }.Slice(2));
        }
    }
}
