/*
 * Reads and writes a track header. Times, track ID, a reserved word and duration get typed fields;
 * the rest of the body stays as raw bytes and is written back after them.
 */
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
            CreationTime = ReadVersioned(stream);
            ModificationTime = ReadVersioned(stream);
            TrackId = stream.ReadUInt32();
            Reserved = stream.ReadUInt32();
            Duration = ReadVersioned(stream);
            // In version 0 the typed fields take 4+4+4+4+4 = 20 bytes, and in version 1 they take
            // 8+8+4+4+8 = 32. For example, a version 0 box of size 92 with a HeaderSize of 12
            // leaves 60 raw bytes.
            OtherFields = new byte[(int)size - HeaderSize - (Version == 1 ? 32 : 20)];
            stream.Read(OtherFields, OtherFields.Length);
        }

        public override void WriteBody(Mp4Stream stream)
        {
            WriteVersioned(stream, CreationTime);
            WriteVersioned(stream, ModificationTime);
            stream.WriteUInt32(TrackId);
            stream.WriteUInt32(Reserved);
            WriteVersioned(stream, Duration);
            stream.Write(OtherFields, OtherFields.Length);
        }
    }
}
