/*
 * Holds a list of child boxes preceded by a 32-bit count. The list is built either from given
 * boxes or by reading the stream, and it is written back as the count followed by each entry.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4DrefBox : Mp4FullBox
    {
        public List<Mp4Box> Entries { get; private set; }

        public Mp4DrefBox (Mp4Box[] refs) :
            base (BoxHeaderLength + 4, Mp4BoxType.DREF)
        {
            Size += 4;
            Entries = new List<Mp4Box>(refs.Length);
            for (uint index = 0; index < refs.Length; index++) {
                Entries.Add (refs[index]);
                // Size grows by each entry's size so that the box length covers every entry
                // WriteBody emits.
                Size += refs[index].Size;
            }
        }

        public Mp4DrefBox (uint size, Mp4Stream stream, Mp4BoxFactory factory) :
            base (size, Mp4BoxType.DREF, 0, stream)
        {
            uint entryCount = stream.ReadUInt32();
            Entries = new List<Mp4Box>((int)entryCount);
            // Byte budget for the children is the box size less the header and the count field;
            // the factory reduces it through the ref argument.
            long available = size - HEADER_SIZE - 4;
            for (int i = 0; i < entryCount; i++) {
                Mp4Box box;
                while ((box = factory.Read (stream, ref available)) != null) {
                    Entries.Add (box);
                }
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32((uint)Entries.Count);
            foreach (Mp4Box entry in Entries) {
                entry.Write(stream);
            }
        }
    }
}
