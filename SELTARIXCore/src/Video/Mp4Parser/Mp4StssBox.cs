/*
 * Reads and writes the sync sample table: a 32-bit count followed by one 32-bit sample number per
 * entry.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// Sync samples: their numbers, counted from 1.
    /// </summary>
    public class Mp4StssBox : Mp4FullBox
    {
        public List<uint> Entries { get; private set; }

        /// <summary>
        /// Starts an empty table whose size is the header plus the 4-byte count.
        /// </summary>
        public Mp4StssBox() : base(HEADER_SIZE + 4, Mp4BoxType.STSS)
        {
            Entries = new List<uint>();
        }

        public Mp4StssBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.STSS, 0, stream)
        {
            uint count = stream.ReadUInt32();
            Entries = new List<uint>();
            for (uint i = 0; i < count; i++) {
                Entries.Add(stream.ReadUInt32());
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            // The body is 4 + 4 × entries bytes, so 5 sync samples give 24.
            stream.WriteUInt32((uint)Entries.Count);
            foreach (uint entry in Entries) {
                stream.WriteUInt32(entry);
            }
        }
    }
}
