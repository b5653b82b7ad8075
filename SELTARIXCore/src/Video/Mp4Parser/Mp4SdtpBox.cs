/*
 * Parses and writes a box that holds one byte per sample, each byte packing three 2-bit fields
 * into an Mp4SdtpEntry.
 */
using System;
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SdtpBox : Mp4FullBox
    {
        public override UInt32 Size
        {
            // Only a box whose stored size is still the bare header grows by one byte per entry.
            // For example, five entries report the header size plus 5.
            get { return (base.Size != HEADER_SIZE || Entries == null || Entries.Count == 0) ? base.Size : (UInt32)(base.Size + Entries.Count); }
            set { base.Size = value; }
        }

        public List<Mp4SdtpEntry> Entries { get; private set; }

        public Mp4SdtpBox()
           : base(HEADER_SIZE, Mp4BoxType.SDTP)
        {
            Entries = new List<Mp4SdtpEntry>();
        }
        public Mp4SdtpBox(UInt32 size, Mp4Stream stream)
            : base(size, Mp4BoxType.SDTP, 0, stream)
        {
            // Every byte after the header is one entry, so the entry count comes from the box size
            // rather than from a stored count.
            int sampleCount = (int)size - HEADER_SIZE;
            Entries = new List<Mp4SdtpEntry>(sampleCount);
            for (int i = 0; i < sampleCount; i++)
            {
                byte data = stream.ReadUInt08();
                // Bits 5-4, 3-2 and 1-0 hold the three fields, and the top two bits are dropped.
                // For example, 0x24 gives 2, 1 and 0.
                int sampleDependsOn = (data & 0x30) >> 4;
                int sampleIsDependOn = (data & 0x0c) >> 2;
                int sampleHasRedundancy = (data & 0x03);
                Entries.Add(new Mp4SdtpEntry(sampleDependsOn, sampleIsDependOn, sampleHasRedundancy));
            }
        }

        override public void WriteBody(Mp4Stream stream)
        {
            int sampleCount = Entries.Count;
            for (int i = 0; i < sampleCount; i++)
            {
                // Shifting left by two after each field rebuilds the layout the reader expects,
                // with the top two bits zero when each field is below 4.
                byte data = 0;
                data |= Entries[i].SampleDependsOn;
                data <<= 2;
                data |= Entries[i].SampleIsDependOn;
                data <<= 2;
                data |= Entries[i].SampleHasRedundancy;
                stream.WriteUInt08(data);
            }
        }
    }
}
