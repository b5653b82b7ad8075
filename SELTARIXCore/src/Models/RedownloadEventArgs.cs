/*
 * Event data that pairs a download task with a conversion profile, used for events about
 * downloading that task again.
 */
using System;
using SELTARIX.Core.Tasks;

namespace SELTARIX.Core.Models
{
    public class RedownloadEventArgs : EventArgs
    {
        public DownloadTask Task { get; set; }

        public VideoConversionProfile ConversionProfile { get; set; }
    }
}
