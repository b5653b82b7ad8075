using System.Collections.Generic;

namespace SELTARIX.Core.Conversion
{
    public class ProfileGroup
    {
        public ProfileGroup Parent { get; set; }

        public ProfileGroupIcon Icon { get; set; }

        public List<ProfileGroup> Groups { get; set; }
    }
}
