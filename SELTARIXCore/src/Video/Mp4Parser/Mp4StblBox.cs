/*
 * Marks a container box type and leaves all reading, through the given factory, to the base
 * constructor.
 */
using System;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4StblBox : Mp4ContainerBox
    {
        public Mp4StblBox()
            : base(HEADER_SIZE, Mp4BoxType.STBL)
        { }

        public Mp4StblBox(UInt32 size, Mp4Stream stream, Mp4BoxFactory factory)
            : base(size, Mp4BoxType.STBL, 0, stream, factory)
        { }
    }
}
