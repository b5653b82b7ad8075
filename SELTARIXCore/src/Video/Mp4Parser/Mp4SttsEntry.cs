/*
 * Stores a SampleCount and SampleDelta pair, both given at construction and writable afterward.
 */
using System;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SttsEntry
    {
        public UInt32 SampleCount { get; set; }
        public UInt32 SampleDelta { get; set; }

        public Mp4SttsEntry(UInt32 sampleCount, UInt32 sampleDelta)
        {
            SampleCount = sampleCount;
            SampleDelta = sampleDelta;
        }
    }
}
