namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4TkhdBox : Mp4FullBox
    {
        public ulong CreationTime { get; set; }
        public ulong ModificationTime { get; set; }
        public uint TrackId { get; set; }
        public uint Reserved { get; set; }
        public ulong Duration { get; set; }

        /// <summary>
        /// Layer, alternate group, volume, matrix, width and height, kept as read.
        /// </summary>
        public byte[] OtherFields { get; private set; }

        public Mp4TkhdBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.TKHD, 0, stream)
        {
            if (Version == 1) {
                CreationTime = stream.ReadUInt64();
                ModificationTime = stream.ReadUInt64();
                TrackId = stream.ReadUInt32();
                Reserved = stream.ReadUInt32();
                Duration = stream.ReadUInt64();
            } else {
                CreationTime = stream.ReadUInt32();
                ModificationTime = stream.ReadUInt32();
                TrackId = stream.ReadUInt32();
                Reserved = stream.ReadUInt32();
                Duration = stream.ReadUInt32();
            }
            OtherFields = new byte[(int)size - HeaderSize - (Version == 1 ? 32 : 20)];
            stream.Read(OtherFields, OtherFields.Length);
        }

        public override void WriteBody(Mp4Stream stream)
        {
            if (Version == 1) {
                stream.WriteUInt64(CreationTime);
                stream.WriteUInt64(ModificationTime);
                stream.WriteUInt32(TrackId);
                stream.WriteUInt32(Reserved);
                stream.WriteUInt64(Duration);
            } else {
                stream.WriteUInt32((uint)CreationTime);
                stream.WriteUInt32((uint)ModificationTime);
                stream.WriteUInt32(TrackId);
                stream.WriteUInt32(Reserved);
                stream.WriteUInt32((uint)Duration);
            }
            stream.Write(OtherFields, OtherFields.Length);
        }
    }
}
