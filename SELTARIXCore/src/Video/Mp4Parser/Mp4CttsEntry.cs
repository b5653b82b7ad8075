/*
 * Plain holder for one run of SampleCount samples sharing SampleOffset; the parameterless
 * constructor leaves both values zero for later assignment.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4CttsEntry
    {
        public uint SampleCount { get; set; }
        public uint SampleOffset { get; set; }

        public Mp4CttsEntry() { }

        public Mp4CttsEntry(uint sampleCount, uint sampleOffset)
        {
            SampleCount = sampleCount;
            SampleOffset = sampleOffset;
        }
    }
}
