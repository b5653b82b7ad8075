/*
 * Reads and writes a full box whose body is a signed 16-bit Balance followed by a 16-bit Reserved
 * value.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SmhdBox : Mp4FullBox
    {
        public short Balance { get; set; }
        public ushort Reserved { get; set; }

        /// <summary>
        /// The fixed size of 16 covers the full-box header plus the two 16-bit fields, and Reserved
        /// starts at zero.
        /// </summary>
        public Mp4SmhdBox(short balance)
            : base(16, Mp4BoxType.SMHD)
        {
            Balance = balance;
            Reserved = 0;
        }

        public Mp4SmhdBox(uint size, Mp4Stream stream)
            : base(size, Mp4BoxType.SMHD, 0, stream)
        {
            Balance = stream.ReadInt16();
            Reserved = stream.ReadUInt16();
        }

        public override void WriteBody(Mp4Stream stream)
        {
            stream.WriteInt16(Balance);
            stream.WriteUInt16(Reserved);
        }
    }
}
