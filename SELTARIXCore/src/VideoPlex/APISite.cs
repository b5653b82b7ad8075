/*
 * Describes a video site: its title, the domains it covers, its logos, an adult flag, which kinds
 * of search it supports, and an integer rating.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.VideoPlex
{
    public class APISite
    {
        public string title { get; set; }
        public List<string> domains { get; set; }
        public APISiteLogos logos { get; set; }
        public bool isAdult { get; set; }
        public bool isSearchable { get; set; }
        public bool isUserSearchable { get; set; }
        public bool isPlaylistSearchable { get; set; }
        public int rating { get; set; }
    }
}
