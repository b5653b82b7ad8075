/*
 * Holds three logo strings, one for each size named in the properties.
 */
namespace SELTARIX.Core.VideoPlex
{
    public class APISiteLogos
    {
        public string logo_16x16 { get; set; }
        public string logo_24x24 { get; set; }
        public string logo_300x300 { get; set; }
    }
}
