/*
 * Holds the three dependency values of one sample. The constructor casts each int to a byte, which
 * keeps only the low eight bits.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SdtpEntry
    {
        public byte SampleDependsOn { get; set; }
        public byte SampleIsDependOn { get; set; }
        public byte SampleHasRedundancy { get; set; }

        public Mp4SdtpEntry(int dependsOn, int isDependedOn, int hasRedundancy)
        {
            SampleDependsOn = (byte)dependsOn;
            SampleIsDependOn = (byte)isDependedOn;
            SampleHasRedundancy = (byte)hasRedundancy;
        }
    }
}
