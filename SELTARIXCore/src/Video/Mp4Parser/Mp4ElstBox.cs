/*
 * Parses a list of edit entries: a 32-bit count followed by that many fixed-size records, whose
 * field widths depend on the box version.
 */
using System.Collections.Generic;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4ElstBox : Mp4FullBox
    {
        public List<Mp4ElstEntry> Entries { get; private set; }

        public int EntryCount
        {
            get { return Entries.Count; }
        }

        public Mp4ElstBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.ELST, 0, stream)
        {
            uint numberOfEntries = stream.ReadUInt32();
            Entries = new List<Mp4ElstEntry>();
            for (uint i = 0; i < numberOfEntries; i++)
            {
                // Version 0 uses 32-bit duration and time, 12 bytes per record; any other version
                // uses 64-bit fields, 20 bytes per record.
                if (this.Version == 0) {
                    uint segmentDuration = stream.ReadUInt32();
                    int mediaTime = stream.ReadInt32();
                    short mediaRate = stream.ReadInt16();
                    // The second 16-bit field after the rate is read only to advance past it and
                    // is not kept.
                    stream.ReadInt16();

                    Entries.Add(new Mp4ElstEntry(segmentDuration, mediaTime, mediaRate));
                } else {
                    ulong segmentDuration = stream.ReadUInt64();
                    long mediaTime = stream.ReadInt64();
                    short mediaRate = stream.ReadInt16();
                    stream.ReadInt16();

                    Entries.Add(new Mp4ElstEntry(segmentDuration, mediaTime, mediaRate));
                }
            }
        }
    }
}
