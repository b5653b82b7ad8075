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
            if (Version == 1) {
                CreationTime = stream.ReadUInt64();
                ModificationTime = stream.ReadUInt64();
                TimeScale = stream.ReadUInt32();
                Duration = stream.ReadUInt64();
            } else {
                CreationTime = stream.ReadUInt32();
                ModificationTime = stream.ReadUInt32();
                TimeScale = stream.ReadUInt32();
                Duration = stream.ReadUInt32();
            }
            Language = stream.ReadUInt16();
            PreDefined = stream.ReadUInt16();
        }

        public override void WriteBody(Mp4Stream stream)
        {
            if (Version == 1) {
                stream.WriteUInt64(CreationTime);
                stream.WriteUInt64(ModificationTime);
                stream.WriteUInt32(TimeScale);
                stream.WriteUInt64(Duration);
            } else {
                stream.WriteUInt32((uint)CreationTime);
                stream.WriteUInt32((uint)ModificationTime);
                stream.WriteUInt32(TimeScale);
                stream.WriteUInt32((uint)Duration);
            }
            stream.WriteUInt16(Language);
            stream.WriteUInt16(PreDefined);
        }
    }
}
