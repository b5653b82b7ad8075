/*
 * Describes one playable source for a video: its URL and play path, quality and bitrate,
 * resolution and type, thumbnail and duration, and flags for video-only, audio-only and live.
 */
namespace SELTARIX.Core.VideoPlex
{
    public class APIVideoMirror
    {
        public string videoUrl { get; set; }
        public string playPath { get; set; }
        public int quality { get; set; }
        public string thumbnailUrl { get; set; }
        public int duration { get; set; }
        public string resolution { get; set; }
        public bool videoOnly { get; set; }
        public bool audioOnly { get; set; }
        public int bitrate { get; set; }
        public string videoType { get; set; }
        public bool isLive { get; set; }
    }
}
