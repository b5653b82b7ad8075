/*
 * The movie box; the container base reads its children through the factory.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4MoovBox : Mp4ContainerBox
    {
        public Mp4MoovBox(uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, Mp4BoxType.MOOV, 0, stream, factory)
        {
        }
    }
}
