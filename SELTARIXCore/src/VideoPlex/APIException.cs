/*
 * Plain data holder for an error, its extended detail, source and service name.
 */
namespace SELTARIX.Core.VideoPlex
{
    public class APIException
    {
        public string error { get; set; }
        public string errorExtended { get; set; }
        public string source { get; set; }
        public string service { get; set; }
    }
}
