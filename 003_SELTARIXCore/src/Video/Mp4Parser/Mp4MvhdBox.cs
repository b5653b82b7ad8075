namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4MvhdBox : Mp4FullBox
    {
        public ulong CreationTime { get; set; }
        public ulong ModificationTime { get; set; }
        public uint TimeScale { get; set; }
        public ulong Duration { get; set; }

        /// <summary>
        /// Rate, volume, matrix and next track ID, kept as read.
        /// </summary>
        public byte[] OtherFields { get; private set; }

        public Mp4MvhdBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.MVHD, 0, stream)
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
            OtherFields = new byte[(int)size - HeaderSize - (Version == 1 ? 28 : 16)];
            stream.Read(OtherFields, OtherFields.Length);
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
            stream.Write(OtherFields, OtherFields.Length);
        }
    }
}
