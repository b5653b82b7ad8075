/*
 * Models the ISO base media "url " data-reference box. Flag bit 1 means the media sits in the same
 * file, so the box carries no location string. Otherwise, the bytes after the header hold the
 * location, and WriteBody re-emits it padded out to Size.
 */
using System;
using System.Text;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4UrlBox : Mp4FullBox
    {
        /// <summary>
        /// The default box is header-only with flag 1 set, meaning no location follows.
        /// </summary>
        public Mp4UrlBox()
            : base(HEADER_SIZE, Mp4BoxType.URL_, 0, 0, 0x00000001)
        {
        }

        public Mp4UrlBox(UInt32 size, Mp4Stream stream)
            : base(size, Mp4BoxType.URL_, 0, stream)
        {
            if ((Flags & 1) == 0)
            {
                // Everything after the header is the location. If the size equals the header size,
                // Location stays null.
                Int32 count = (Int32)size - HEADER_SIZE;
                if (count > 0)
                {
                    Byte[] buf = new Byte[count];
                    stream.Read(buf, count);
                    Location = buf.BytesToStringConverted();
                }
            }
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

                // Zero bytes fill the box out to its declared Size. For example, if HEADER_SIZE
                // were 12 and Location were "abc", Size 30 needs 30 - (12 + 3 + 1) = 14 padding
                // bytes.
                Int32 padding = (Int32)Size - (HEADER_SIZE + value.Length + 1);
                while (padding-- != 0)
                    stream.WriteUInt08(0);
            }
        }
    }
}
