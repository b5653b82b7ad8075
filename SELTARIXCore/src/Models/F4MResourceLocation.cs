/*
 * Describes a stream location that records its protocol and files a related location by that
 * protocol: HDS keeps it as ManifestLocation, M3U8 as M3U8Location, and any other value drops it.
 */
using SELTARIX.Core.Enums;

namespace SELTARIX.Core.Models
{
    public class F4MResourceLocation : ResourceLocation
    {
        public F4MResourceLocation(string f4mStreamUrl, ResourceLocation relLocation, F4MProtocol type) : this()
        {
            this.URL = f4mStreamUrl;
            F4mProtocol = type;

            if (type == F4MProtocol.HDS)
                ManifestLocation = relLocation;
            else if (type == F4MProtocol.M3U8)
                M3U8Location = relLocation;
        }

        public F4MResourceLocation(string f4mStreamUrl, ResourceLocation relLocation, F4MProtocol type, int quality) : this()
        {
            this.URL = f4mStreamUrl;
            F4mProtocol = type;

            if (type == F4MProtocol.HDS)
                ManifestLocation = relLocation;
            else if (type == F4MProtocol.M3U8)
                M3U8Location = relLocation;

            // The only difference from the other constructor is that this one also sets the
            // inherited quality value.
            VideoStreamQuality = quality;
        }

        public F4MResourceLocation()
            : base()
        {
            // Both other constructors chain here first, so the protocol starts as Undefined until
            // they overwrite it.
            F4mProtocol = F4MProtocol.Undefined;
        }

        public ResourceLocation ManifestLocation { get; set; }

        public ResourceLocation M3U8Location { get; set; }

        public string F4mApplicationName { get; set; }

        public F4MProtocol F4mProtocol { get; set; }
    }
}
