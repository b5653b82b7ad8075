/*
 * Holds the mutable state of one download task as public auto-properties with no logic of their
 * own. The state includes separate segment lists and remote file info for video and audio, byte
 * counts, file paths, status text, page and thumbnail URLs, and an output conversion profile.
 * Other code reads and writes these properties directly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SELTARIX.Core.Enums;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Tasks
{
    public class DownloadTaskState
    {
        public bool IgnoreSchedule { get; set; }
        public bool IsMergeTaskNeeded { get; set; }
        public bool IsAutomaticTask { get; set; }
        /// <summary>
        /// Both segment lists default to null, and nothing here creates them, so a list must be
        /// assigned before segments are added to it.
        /// </summary>
        public List<Segment> VideoSegments { get; set; }
        public List<Segment> AudioSegments { get; set; }
        public int SegmentsCount { get; set; }
        public long ExpectedFileSize { get; set; }
        public long DownloadedBytes { get; set; }
        public string SpecifiedTargetFile { get; set; }
        public string OriginalFileName { get; set; }
        public string TempFile { get; set; }
        public string Type { get; set; }
        public string StatusInfo { get; set; }
        public string VideoPageURL { get; set; }
        public RemoteFileInfo RemoteFileInfo { get; set; }
        public RemoteFileInfo RemoteAudioFileInfo { get; set; }
        public InitialResourceInfo VideoResourceInfo { get; set; }
        public TaskStatus Status { get; set; }
        public VideoConversionProfile OutputProfile { get; set; }
        public string CachedThumbnailUrl { get; set; }
        public string ThumbnailUrl { get; set; }
        public string Duration { get; set; }
        public string TempAudioFilePath { get; set; }
    }
}
