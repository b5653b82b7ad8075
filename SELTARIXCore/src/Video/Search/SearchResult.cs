using System.Collections.Generic;
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Video.Search
{
    public class SearchResult
    {
        /// <summary>
        /// Starts as null; each searcher assigns a list before adding to it.
        /// </summary>
        public IList<MovieInfo> Results { get; set; }
    }
}
