/*
 * Reads a uuid box's 16-byte identifier and then records the stream and the position just past it,
 * so the rest of the body can be located later.
 */
using System;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4UuidBox : Mp4Box
    {
        public Mp4UuidBox(UInt32 size, Mp4Stream stream) : base(size, Mp4BoxType.UUID)
        {
            // The field initializer of Uuid runs before this constructor body, so the 16-byte
            // buffer already exists here.
            stream.Read(Uuid, 16);
            Stream = stream;
            Position = stream.Position;
        }

        public Mp4Stream Stream { get; private set; }
        public Int64 Position { get; private set; }
        public Byte[] Uuid = new Byte[16];
    }
}
