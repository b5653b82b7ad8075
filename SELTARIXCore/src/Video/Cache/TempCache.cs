/*
 * Holds four string fields for one video entry, each starting as an empty string.
 */
namespace SELTARIX.Core.Video.Cache
{
    public class TempCache
    {
        public string Id = string.Empty;
        public string Title = string.Empty;
        public string PageURL = string.Empty;
        public string DownloadURL = string.Empty;
    }
}
