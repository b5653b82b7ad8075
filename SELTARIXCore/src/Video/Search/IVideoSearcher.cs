using SELTARIX.Core.Enums;

namespace SELTARIX.Core.Video.Search
{
    public interface IVideoSearcher
    {
        string Name { get; }

        /// <summary>
        /// Each implementation maps startIndex and count to its own page numbers.
        /// </summary>
        SearchResult SearchVideos(SearchType type, string criterion, int startIndex, int count);
    }
}
