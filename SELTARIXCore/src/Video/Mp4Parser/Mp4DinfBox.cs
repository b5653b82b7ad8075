/*
 * Container box whose children are read through the factory; the parameterless form starts with a
 * header-only size and no children.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4DinfBox : Mp4ContainerBox
    {
        public Mp4DinfBox () : base (BoxHeaderLength, Mp4BoxType.DINF)
        {
        }

        public Mp4DinfBox (uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base (size, Mp4BoxType.DINF, 0, stream, factory)
        {
        }
    }
}
