/*
 * Models the video media header box: a graphics mode plus three 16-bit opcolor components. The
 * stream constructor reads the four values in the same order that WriteBody writes them.
 */
using System;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4VmhdBox : Mp4FullBox
    {
        public Mp4VmhdBox(UInt16 graphicsMode, UInt16 r, UInt16 g, UInt16 b)
            : base(20, Mp4BoxType.VMHD, 0, 0, 0x00000001)
        {
            GraphicsMode = graphicsMode;
            OpColor[0] = r;
            OpColor[1] = g;
            OpColor[2] = b;
        }

        public Mp4VmhdBox(UInt32 size, Mp4Stream stream) : base(size, Mp4BoxType.VMHD, 0, stream)
        {
            GraphicsMode = stream.ReadUInt16();
            OpColor[0] = stream.ReadUInt16();
            OpColor[1] = stream.ReadUInt16();
            OpColor[2] = stream.ReadUInt16();
        }

        public UInt16 GraphicsMode { get; set; }
        /// <summary>
        /// Fixed at three entries, filled as red, green and blue by the constructors.
        /// </summary>
        public UInt16[] OpColor = new UInt16[3];

        public override void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt16(GraphicsMode);
            stream.WriteUInt16(OpColor[0]);
            stream.WriteUInt16(OpColor[1]);
            stream.WriteUInt16(OpColor[2]);
        }
    }
}
