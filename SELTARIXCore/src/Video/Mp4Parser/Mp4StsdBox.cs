/*
 * Holds a box whose body is an entry count followed by child boxes. The children are either
 * collected from a sample table or parsed through the factory. Size is summed from the children
 * when building, and writing checks each child against its reported Size.
 */
using System;
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4StsdBox : Mp4FullBox
    {
        /// <summary>
        /// A stored Size of 1 marks the 64-bit size form, which adds 8 bytes to the header.
        /// </summary>
        public override int HeaderSize { get { return HEADER_SIZE + ((Size == 1) ? 8 : 0); } }
        public List<Mp4Box> Entries { get; private set; }

        public Mp4StsdBox(Mp4SampleTable sampleTable)
            : base(HEADER_SIZE, Mp4BoxType.STSD)
        {
            Entries = new List<Mp4Box>();
            // These 4 bytes hold the entry count that WriteBody writes first.
            Size += 4;

            int count = sampleTable.SampleDescriptionCount;
            for (int i = 0; i < count; i++)
            {
                Mp4SampleEntry sampleEntry = sampleTable.GetSampleDescription(i);
                Entries.Add(sampleEntry);
                Size += sampleEntry.Size;
            }
        }
        public Mp4StsdBox(UInt32 size, Mp4Stream stream, Mp4BoxFactory factory)
            : base(size, Mp4BoxType.STSD, 0, stream)
        {
            uint count = stream.ReadUInt32();
            // Children are parsed with this box's type pushed as the factory context, which is
            // popped again once all of them are read.
            factory.PushContext(Type);
            long sizeRemaining = size - HEADER_SIZE - 4;
            Entries = new List<Mp4Box>();

            for (int i = 0; i < count; i++)
            {
                Mp4Box box = factory.Read(stream, ref sizeRemaining);
                // A null result is skipped, so Entries can end up shorter than the stored count.
                if (box != null)
                {
                    Entries.Add(box);
                }
            }
            factory.PopContext();
        }

        override public void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32((UInt32)Entries.Count);
            foreach (Mp4Box box in Entries)
            {
                long start = stream.Position;
                box.Write(stream);
                if ((stream.Position - start) > box.Size)
                {
                    throw new Exception("Internal error");
                }
            }
        }

        public Mp4SampleEntry GetSampleEntry(int index)
        {
            // Returns null past the end of the list, or when the entry is not an Mp4SampleEntry.
            if (index >= Entries.Count) return null;
            return Entries[index] as Mp4SampleEntry;
        }
    }
}
