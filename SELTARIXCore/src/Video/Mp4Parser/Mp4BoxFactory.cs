using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// Reads one box at a time, as its typed class where there is one, and keeps its bytes in RawData.
    /// </summary>
    public class Mp4BoxFactory
    {
        /// <summary>
        /// Types of the boxes being read, innermost on top. CreateBox looks only at the top entry.
        /// </summary>
        private readonly Stack<uint> _context = new Stack<uint>();

        public Mp4BoxFactory()
        {
        }

        public void PushContext(uint type)
        {
            _context.Push(type);
        }

        public void PopContext()
        {
            _context.Pop();
        }

        /// <summary>
        /// Reads the next box up to the end of the stream; null at the end.
        /// </summary>
        public Mp4Box Read(Mp4Stream stream)
        {
            long available = stream.Length - stream.Position;
            return Read(stream, ref available);
        }

        /// <summary>
        /// Reads the next box within the available bytes and takes its size off them; null once
        /// fewer than a header's bytes are left. Throws when the box runs past them.
        /// </summary>
        public Mp4Box Read(Mp4Stream stream, ref long available)
        {
            if (available < Mp4Box.HEADER_SIZE) {
                return null;
            }
            long start = stream.Position;
            uint size = stream.ReadUInt32();
            uint type = stream.ReadUInt32();
            ulong largeSize = 0;
            // boxSize counts the header. Size 1 takes the 64-bit LargeSize, and size 0 runs to the
            // end of the available bytes.
            long boxSize = size;
            if (size == 1) {
                largeSize = stream.ReadUInt64();
                boxSize = (long)largeSize;
            } else if (size == 0) {
                boxSize = available;
            }
            // Rejects a box smaller than the header just read (e.g. size 4) or longer than the
            // bytes its parent has left.
            if (boxSize < stream.Position - start || boxSize > available) {
                throw new Mp4Exception("INVALID_FORMAT");
            }

            // Typed constructors read their fields from just after the header. The stream is
            // rewound afterwards, so how far they read does not matter.
            Mp4Box box = CreateBox(size, type, largeSize, stream);

            // Rereads the box from its start so RawData holds header and payload, and the stream
            // ends up at the box's end.
            box.RawData = new byte[boxSize];
            stream.Seek(start);
            stream.Read(box.RawData, (int)boxSize);
            // Callers reading siblings rely on this to stop at the parent's end.
            available -= boxSize;
            return box;
        }

        private Mp4Box CreateBox(uint size, uint type, ulong largeSize, Mp4Stream stream)
        {
            // Every box directly inside stsd is read as a sample entry, whatever its type.
            if (_context.Count > 0 && _context.Peek() == Mp4BoxType.STSD) {
                return new Mp4SampleEntry(size, type, largeSize, stream);
            }
            switch (type) {
                // Container boxes get the factory so their children are read with the same context
                // stack.
                case Mp4BoxType.MOOV: return new Mp4MoovBox(size, stream, this);
                case Mp4BoxType.TRAK: return new Mp4TrakBox(size, stream, this);
                case Mp4BoxType.MDIA: return new Mp4MdiaBox(size, stream, this);
                case Mp4BoxType.MINF: return new Mp4MinfBox(size, stream, this);
                case Mp4BoxType.DINF: return new Mp4DinfBox(size, stream, this);
                case Mp4BoxType.EDTS: return new Mp4EdtsBox(size, stream, this);
                case Mp4BoxType.STBL: return new Mp4StblBox(size, stream, this);
                case Mp4BoxType.DREF: return new Mp4DrefBox(size, stream, this);
                case Mp4BoxType.STSD: return new Mp4StsdBox(size, stream, this);
                case Mp4BoxType.FTYP: return new Mp4FtypBox(size, stream);
                case Mp4BoxType.MVHD: return new Mp4MvhdBox(size, stream);
                case Mp4BoxType.TKHD: return new Mp4TkhdBox(size, stream);
                case Mp4BoxType.MDHD: return new Mp4MdhdBox(size, stream);
                case Mp4BoxType.HDLR: return new Mp4HdlrBox(size, stream);
                case Mp4BoxType.STTS: return new Mp4SttsBox(size, stream);
                case Mp4BoxType.STSS: return new Mp4StssBox(size, stream);
                case Mp4BoxType.STSC: return new Mp4StscBox(size, stream);
                case Mp4BoxType.STSZ: return new Mp4StszBox(size, stream);
                case Mp4BoxType.STCO: return new Mp4StcoBox(size, stream);
                case Mp4BoxType.ELST: return new Mp4ElstBox(size, stream);
                case Mp4BoxType.ESDS: return new Mp4EsdsBox(size, stream);
                case Mp4BoxType.SDP_: return new Mp4SdpBox(size, stream);
                case Mp4BoxType.SDTP: return new Mp4SdtpBox(size, stream);
                case Mp4BoxType.SMHD: return new Mp4SmhdBox(size, stream);
                case Mp4BoxType.VMHD: return new Mp4VmhdBox(size, stream);
                case Mp4BoxType.URL_: return new Mp4UrlBox(size, stream);
                case Mp4BoxType.UUID: return new Mp4UuidBox(size, stream);
                case Mp4BoxType.FREE: return new Mp4FreeBox(size, largeSize, stream);
                default: return new Mp4UnknownBox(size, type, largeSize, stream);
            }
        }
    }
}
