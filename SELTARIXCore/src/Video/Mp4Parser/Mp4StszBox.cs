/*
 * Holds per-sample sizes, either as one shared SampleSize for all SampleCount samples or, when
 * SampleSize is 0, as a table of 32-bit sizes. GetSampleSize answers 1-based lookups from
 * whichever form is present.
 */
using System;
using System.Collections.Generic;
using SELTARIX.Core.Helpers;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4StszBox : Mp4FullBox
    {

        public override UInt32 Size
        {
            // 20 is the full-box header plus the two 32-bit fields. A box still at that size
            // reports 4 extra bytes per listed entry, so 3 entries give 32.
            get { return (base.Size != 20 || Entries == null || Entries.Count == 0) ? base.Size : (UInt32)(base.Size + Entries.Count * 4); }
            set { base.Size = value; }
        }

        public UInt32 SampleSize { get; private set; }
        public UInt32 SampleCount { get; private set; }

        public List<UInt32> Entries { get; private set; }

        public Mp4StszBox()
            : base(20, Mp4BoxType.STSZ)
        {
            Entries = new List<UInt32>();
        }
        public Mp4StszBox(UInt32 size, Mp4Stream stream)
           : base(size, Mp4BoxType.STSZ, 0, stream)
        {
            SampleSize = stream.ReadUInt32();
            SampleCount = stream.ReadUInt32();

            if (SampleSize == 0)
            {
                // The long arithmetic keeps a too-small size from wrapping around. A negative
                // result becomes 0, and a count beyond what fits is cut down.
                long maxCount = ((long)size - Mp4FullBox.HEADER_SIZE - 8) / 4;
                if (maxCount < 0) maxCount = 0;
                if (SampleCount > maxCount) SampleCount = (UInt32)maxCount;
                Entries = new List<UInt32>((int)SampleCount);
                Byte[] bytes = new Byte[SampleCount * 4];
                stream.Read(bytes, (int)SampleCount * 4);
                for (uint i = 0; i < SampleCount; i++)
                {
                    Entries.Add(Mp4Util.BytesToUInt32BE(bytes, (int)i * 4));
                }
            }
            else
            {
                // A nonzero SampleSize means nothing more is read for this box.
                Entries = new List<UInt32>();
            }
        }
        override public void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32(SampleSize);
            stream.WriteUInt32(SampleCount);
            if (SampleSize == 0)
            {
                // Only the first SampleCount entries are written, which matches what the reader
                // expects.
                for (int i = 0; i < SampleCount; i++)
                {
                    stream.WriteUInt32(Entries[i]);
                }
            }
        }

        public UInt32 GetSampleSize(UInt32 sample)
        {
            if ((sample > SampleCount) || (sample == 0)) throw new Exception("ERROR_OUT_OF_RANGE");
            UInt32 value;

            if (SampleSize != 0)
            {
                value = SampleSize;
            }
            else
            {
                // For example, sample 3 reads Entries[2]. The range check above has already
                // rejected 0 and any value past SampleCount.
                value = Entries[(int)sample - 1];
            }

            return value;
        }
    }
}
