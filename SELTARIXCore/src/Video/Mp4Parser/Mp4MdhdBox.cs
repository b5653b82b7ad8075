/*
 * Reads and writes a track's media header: creation and modification times, time scale, duration,
 * language and a predefined field. The constructor reads them in stream order right after the
 * full-box header, and WriteBody writes them back in that same order.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4MdhdBox : Mp4FullBox
    {
        public ulong CreationTime { get; set; }
        public ulong ModificationTime { get; set; }
        public uint TimeScale { get; set; }
        public ulong Duration { get; set; }
        public ushort Language { get; set; }
        public ushort PreDefined { get; set; }

        public Mp4MdhdBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.MDHD, 0, stream)
        {
            // How wide each time field is follows the box version, as the size arithmetic in the
            // mvhd and tkhd boxes shows.
            CreationTime = ReadVersioned(stream);
            ModificationTime = ReadVersioned(stream);
            TimeScale = stream.ReadUInt32();
            Duration = ReadVersioned(stream);
            Language = stream.ReadUInt16();
            PreDefined = stream.ReadUInt16();
        }

        /// <summary>
        /// The write order must match the constructor's read order, or a read and rewrite will not
        /// give back the same bytes.
        /// </summary>
        public override void WriteBody(Mp4Stream stream)
        {
            WriteVersioned(stream, CreationTime);
            WriteVersioned(stream, ModificationTime);
            stream.WriteUInt32(TimeScale);
            WriteVersioned(stream, Duration);
            stream.WriteUInt16(Language);
            stream.WriteUInt16(PreDefined);
        }
    }
}
