/*
 * Plain holder for a list of key strings named keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using SELTARIX.Core.Helpers;

namespace SELTARIX.Core.YouTubeAPIv3
{
    public class APIKeys
    {
        public List<string> keys { get; set; }
    }
}
