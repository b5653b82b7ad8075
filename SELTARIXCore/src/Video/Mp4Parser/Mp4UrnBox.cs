/*
 * Mirrors the "url " box for the "urn " type, writing its location padded to Size when flag bit 1
 * is clear. Only a default constructor exists, which sets flag 1, so as constructed WriteBody
 * writes no body.
 */
using System;
using System.Text;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4UrnBox : Mp4FullBox
    {
        public Mp4UrnBox()
            : base(HEADER_SIZE, Mp4BoxType.URN_, 0, 0, 0x00000001)
        {
        }

        public String Location { get; private set; }

        public override void WriteBody(Mp4Stream stream)
        {
            if ((Flags & 0x000001) != 0)
                return;

            if (Size > HEADER_SIZE)
            {
                Byte[] value = Encoding.UTF8.GetBytes(Location);
                stream.Write(value, value.Length + 1);

                Int32 padding = (Int32)Size - (HEADER_SIZE + value.Length + 1);
                while (padding-- != 0)
                    stream.WriteUInt08(0);
            }
        }
    }
}
