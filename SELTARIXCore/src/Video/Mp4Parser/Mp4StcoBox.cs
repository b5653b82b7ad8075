/*
 * Keeps a list of 32-bit values that is read from or written to a box and looked up by 1-based
 * index through GetChunkOffset.
 */
using System;
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    // 32bit
    public class Mp4StcoBox : Mp4FullBox
    {
        public List<UInt32> Entries { get; set; }

        public Mp4StcoBox(UInt32[] entries)
            : base((UInt32)(Mp4FullBox.HEADER_SIZE + 4 + entries.Length * 4), Mp4BoxType.STCO)
        {
            Entries = new List<UInt32>(entries);
        }

        public Mp4StcoBox(UInt32 size, Mp4Stream stream)
            : base(size, Mp4BoxType.STCO, 0, stream)
        {
            UInt32 count = stream.ReadUInt32();
            // A count larger than the box can hold is cut to what fits. For example, 12 bytes
            // after the header and count allow only 3 entries.
            if (count > ((size - Mp4FullBox.HEADER_SIZE - 4) / 4)) count = (size - Mp4FullBox.HEADER_SIZE - 4) / 4;

            Entries = new List<UInt32>((int)count);
            byte[] b = new Byte[count * 4];
            stream.Read(b, (int)count * 4);
            for (int i = 0; i < (int)count; i++)
            {
                Entries.Add(Mp4Util.BytesToUInt32BE(b, i * 4));
            }
        }

        public UInt32 GetChunkOffset(UInt32 chunk)
        {
            // Indexes start at 1, so chunk 1 returns Entries[0]. A chunk of 0, or any chunk past
            // the end of the list, throws.
            if ((chunk > Entries.Count) || (chunk == 0)) throw new Exception("ERROR_OUT_OF_RANGE");
            return Entries[(int)chunk - 1];
        }

        override public void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32((UInt32)Entries.Count);
            for (int i = 0; i < Entries.Count; i++)
            {
                stream.WriteUInt32(Entries[i]);
            }
        }
    }
}
