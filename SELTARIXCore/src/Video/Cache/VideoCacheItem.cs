/*
 * Describes one locally cached video: the page it came from, an optional direct file URL, the
 * local file path, quality index, size, last access time and stream details. Every constructor
 * stamps LastAccessTime with the current local time, and the two- and three-argument ones chain
 * into the four-argument one with a null file URL. Holders register themselves with Lock, using
 * any object as a key, and unregister with Release using the same object. Locked reports whether
 * any key remains. SetActualFileSize and RemoveLocalFile pass LocalFile to FileAccess helpers.
 */
using System; 
using System.Collections;
using System.Collections.Generic; 
using SELTARIX.Core.Common.NativeImplementation;

namespace SELTARIX.Core.Video.Cache
{
    public class VideoCacheItem
    {
        private readonly IList _lockers = new List<object>();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one leaves every string
        /// property null.
        /// </summary>
        public VideoCacheItem()
        {
            LastAccessTime = DateTime.Now;
        }

        /// <summary>
        /// Defaults the file URL to null and the quality index to 1.
        /// </summary>
        public VideoCacheItem(string videoPageURL, string localFile)
            : this(videoPageURL, localFile, null, 1)
        { }

        public VideoCacheItem(string videoPageURL, string localFile, int quality)
            : this(videoPageURL, localFile, null, quality)
        { }

        public VideoCacheItem(string videoPageURL, string localFile, string videofileURL, int quality)
        {
            this.VideoPageURL = videoPageURL;
            this.VideoFileURL = videofileURL;
            this.LocalFile = localFile;
            this.QualityIndex = quality;
            LastAccessTime = DateTime.Now;
        }

        /// <summary>
        /// Sets every value itself rather than chaining. Caption, ThumbnailUrl, Duration and
        /// SRTFile stay null, and InComplete stays false.
        /// </summary>
        public VideoCacheItem(string videoPageURL, string localFile, string videofileURL, int quality,
                                int streamType, string videoURL, string authorName, bool videoOnly = false, bool audioOnly = false, string token = "")
        {
            this.VideoPageURL = videoPageURL;
            this.VideoFileURL = videofileURL;
            this.LocalFile = localFile;
            this.QualityIndex = quality;
            this.LastAccessTime = DateTime.Now;
            this.StreamType = streamType;
            this.VideoURL = videoURL;
            this.AuthorName = authorName;
            this.VideoOnly = videoOnly;
            this.AudioOnly = audioOnly;
            this.Token = token;
        }

        public string VideoPageURL { get; set; }
        public string VideoFileURL { get; set; }

        public string LocalFile { get; set; }

        public int QualityIndex { get; set; }

        public long LocalFileSize { get; set; }

        public DateTime LastAccessTime { get; set; }

        public string Caption { get; set; }

        public bool InComplete { get; set; }

        public string ThumbnailUrl { get; set; }
        public string Duration { get; set; }
        public string SRTFile { get; set; }
        public int StreamType { get; set; }
        public bool VideoOnly { get; set; }
        public bool AudioOnly { get; set; }
        public string VideoURL { get; set; }
        public string AuthorName { get; set; }
        public string Token { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool Locked
        {
            // True while any locker object is registered. This property is not serialized and a
            // new instance starts with an empty list, so a deserialized item starts unlocked.
            get { return _lockers.Count > 0; }
        }

        public void SetActualFileSize()
        {
            // LocalFileSize changes only here or through its setter; it is not refreshed when the
            // file itself changes.
            this.LocalFileSize = FileAccess.GetFileSize(this.LocalFile);
        }

        public void RemoveLocalFile()
        {
            FileAccess.DeleteFile(this.LocalFile);
        }

        public void Lock(object locker)
        {
            // Locking twice with the same object registers it once, so a single Release undoes
            // both calls.
            if (!_lockers.Contains(locker))
            {
                _lockers.Add(locker);
            }
        }

        public void Release(object locker)
        {
            // Releasing an object that never locked the item does nothing.
            if (_lockers.Contains(locker))
            {
                _lockers.Remove(locker);
            }
        }
    }
}
