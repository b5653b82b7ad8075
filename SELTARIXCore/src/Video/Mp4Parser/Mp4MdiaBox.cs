/*
 * The media box of a track; the container base reads its children through the factory.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4MdiaBox : Mp4ContainerBox
    {
        public Mp4MdiaBox(uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, Mp4BoxType.MDIA, 0, stream, factory)
        {
        }
    }
}
