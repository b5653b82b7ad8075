/*
 * Holds a box whose type is not parsed, remembering its source stream and the offset where its
 * body starts, so WriteBody can copy the raw body bytes out again.
 */
using System;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4UnknownBox : Mp4Box
    {
        public Mp4UnknownBox(UInt32 size, UInt32 type, UInt64 largeSize, Mp4Stream stream)
            : base(size, type, largeSize)
        {
            Stream = stream;
            Position = stream.Position;
        }

        public Mp4Stream Stream { get; private set; }
        public Int64 Position { get; private set; }

        public override void WriteBody(Mp4Stream stream)
        {
            if (Stream == null || Size < 8)
                throw new Exception("FAILURE");

            // The source position is restored afterwards so that ongoing reads from that stream
            // are not disturbed.
            Int64 save = Stream.Position;
            Stream.Seek(Position);
            // Body length is the total size minus the header. For example, Size 100 with a
            // HeaderSize of 8 copies 92 bytes.
            Int32 size = (Int32)(Size - HeaderSize);
            Stream.CopyTo(stream, size);
            Stream.Seek(save);
        }
    }
}
