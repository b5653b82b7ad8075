/*
 * Reads and writes the time-to-sample table as runs. Each run is a sample count and the delta that
 * each sample in the run lasts.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SttsBox : Mp4FullBox
    {
        public List<Mp4SttsEntry> Entries { get; private set; }

        public Mp4SttsBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.STTS, 0, stream)
        {
            uint count = stream.ReadUInt32();
            Entries = new List<Mp4SttsEntry>();
            for (uint i = 0; i < count; i++) {
                uint sampleCount = stream.ReadUInt32();
                Entries.Add(new Mp4SttsEntry(sampleCount, stream.ReadUInt32()));
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            // Each run takes 8 bytes. With 100 samples of delta 1001 and then 1 sample of delta
            // 500, the body is 4 + 16 = 20 bytes and the runs span 100100 + 500 time units.
            stream.WriteUInt32((uint)Entries.Count);
            foreach (Mp4SttsEntry entry in Entries) {
                stream.WriteUInt32(entry.SampleCount);
                stream.WriteUInt32(entry.SampleDelta);
            }
        }
    }
}
