/*
 * The media information box; the container base reads its children through the factory.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4MinfBox : Mp4ContainerBox
    {
        public Mp4MinfBox(uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, Mp4BoxType.MINF, 0, stream, factory)
        {
        }
    }
}
