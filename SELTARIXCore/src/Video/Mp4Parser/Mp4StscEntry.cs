/*
 * Holds one row of three values given to the constructor, plus FirstSample and ChunkCount. Neither
 * constructor sets those two, so they start at zero.
 */
using System;
using SELTARIX.Core.Helpers;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4StscEntry
    {
        public UInt32 FirstChunk { get; set; }
        public UInt32 SamplesPerChunk { get; set; }
        public UInt32 SampleDescriptionIndex { get; set; }
        public UInt32 FirstSample { get; set; }
        public UInt32 ChunkCount { get; set; }

        /// <summary>
        /// Leaves every property at zero for the caller to fill in.
        /// </summary>
        public Mp4StscEntry() { }

        public Mp4StscEntry(UInt32 firstChunk, UInt32 samplesPerChunk, UInt32 sampleDescriptionIndex)
        {
            FirstChunk = firstChunk;
            SamplesPerChunk = samplesPerChunk;
            SampleDescriptionIndex = sampleDescriptionIndex;
        }
    }
}
