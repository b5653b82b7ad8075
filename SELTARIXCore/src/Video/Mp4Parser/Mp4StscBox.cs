/*
 * Reads and writes the sample-to-chunk table: a 32-bit entry count, then three 32-bit values for
 * each entry (first chunk, samples per chunk and sample description index). WriteBody rewrites the
 * table from the list.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4StscBox : Mp4FullBox
    {
        public List<Mp4StscEntry> Entries { get; private set; }

        public Mp4StscBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.STSC, 0, stream)
        {
            uint count = stream.ReadUInt32();
            Entries = new List<Mp4StscEntry>();
            for (uint i = 0; i < count; i++) {
                uint firstChunk = stream.ReadUInt32();
                uint samplesPerChunk = stream.ReadUInt32();
                Entries.Add(new Mp4StscEntry(firstChunk, samplesPerChunk, stream.ReadUInt32()));
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            // The count comes from the list, not from the count that was read. The body is 4 + 12
            // × entries bytes, so 3 entries give 40 bytes.
            stream.WriteUInt32((uint)Entries.Count);
            foreach (Mp4StscEntry entry in Entries) {
                stream.WriteUInt32(entry.FirstChunk);
                stream.WriteUInt32(entry.SamplesPerChunk);
                stream.WriteUInt32(entry.SampleDescriptionIndex);
            }
        }
    }
}
