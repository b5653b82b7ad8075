using System;

namespace SELTARIX.Core.Models
{
    /// <summary>
    /// One video found by a search.
    /// </summary>
    public class MovieInfo
    {
        public string VideoName { get; set; }
        public string LinkUrl { get; set; }
        public string Description { get; set; }
        public string ThumnailUrl { get; set; }
        public TimeSpan Duration { get; set; }
        public DateTime Published { get; set; }
    }
}
