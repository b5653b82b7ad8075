using System.Drawing;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Interfaces
{
    /// <summary>
    /// The program's ffmpeg front end, handed in by the caller of MP4Parser.GetRemoteThumbnails.
    /// </summary>
    public interface IFFmpegUtility
    {
        /// <summary>
        /// Makes thumbnails of the video at path and returns their file paths; tempFilesPattern
        /// names the temporary files made.
        /// </summary>
        string[] GetThumbnailBitmaps(string path, Size size, out VideoMetaData info, out string tempFilesPattern, bool keepTempFiles);

        /// <summary>
        /// Cuts secondsOffset seconds from secondsStart of the remote video with ffmpeg itself and
        /// returns where the cut is; null or empty when it fails.
        /// </summary>
        string RemoteCutFFMPEG(string url, uint secondsStart, uint secondsOffset);
    }
}
