/*
 * A track box whose children come from the container base. TkhdBox searches for the first tkhd
 * child on each call and gives null if there is none.
 */
using System.Linq;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4TrakBox : Mp4ContainerBox
    {
        public Mp4TkhdBox TkhdBox
        {
            get { return Children.OfType<Mp4TkhdBox>().FirstOrDefault(); }
        }

        public Mp4TrakBox(uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, Mp4BoxType.TRAK, 0, stream, factory)
        {
        }
    }
}
