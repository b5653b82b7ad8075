/*
 * Holds one page of search results for a site: its name and domain, the result count, a token for
 * the next page, a feed URL, the results and the logos.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.VideoPlex
{
    public class APISearchResponse
    {
        public string siteName { get; set; }
        public string siteDomain { get; set; }
        public int numResults { get; set; }
        public string nextPageToken { get; set; }
        public string feedUrl { get; set; }
        public List<APISearchResult> results { get; set; }
        public APISiteLogos webSiteLogos { get; set; }
    }
}
