/*
 * Container box whose children the base reads through the factory; the parameterless form has only
 * a header-length size.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4EdtsBox : Mp4ContainerBox
    {
        public Mp4EdtsBox() : base(BoxHeaderLength, Mp4BoxType.EDTS)
        {
        }

        public Mp4EdtsBox(uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, Mp4BoxType.EDTS, 0, stream, factory)
        {
        }
    }
}
