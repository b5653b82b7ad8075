/*
 * An abstract view of a track's sample table, giving its sample descriptions by index.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public abstract class Mp4SampleTable
    {
        public abstract int SampleDescriptionCount { get; }

        public abstract Mp4SampleEntry GetSampleDescription(int index);
    }
}
