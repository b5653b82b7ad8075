/*
 * Reads everything after the box header as raw bytes and keeps it as a string in Text. A box of
 * this type can be parsed but not written back.
 */
using System;
using SELTARIX.Core.Helpers;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SdpBox : Mp4Box
    {
        public String Text { get; set; }
                
        public Mp4SdpBox(UInt32 size, Mp4Stream stream)
            : base(size, Mp4BoxType.SDP_, 0)
        {
            int sz = (int)size - Mp4Box.HEADER_SIZE;
            // A box no larger than its header leaves Text null.
            if (sz > 0)
            {
                Byte[] p = new Byte[sz];
                stream.Read(p, sz);
                Text = p.BytesToStringConverted();
            }
        }

        override public void WriteBody(Mp4Stream stream)
        {
            throw new NotSupportedException();
        }
    }
}
