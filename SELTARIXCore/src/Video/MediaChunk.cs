/*
 * Records the start position and size of one block of media data.
 */
namespace SELTARIX.Core.Video
{
    public class MediaChunk
    {
        public uint Offset
        {
            get;
            set;
        }

        public uint Size
        {
            get;
            set;
        }
    }
}
