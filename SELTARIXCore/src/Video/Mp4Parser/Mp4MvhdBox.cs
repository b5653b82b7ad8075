/*
 * Reads and writes the movie header. Times, time scale and duration get typed fields; the rest of
 * the body is kept as raw bytes and written back unchanged after them.
 */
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
            CreationTime = ReadVersioned(stream);
            ModificationTime = ReadVersioned(stream);
            TimeScale = stream.ReadUInt32();
            Duration = ReadVersioned(stream);
            // In version 0 the typed fields take 4+4+4+4 = 16 bytes, and in version 1 they take
            // 8+8+4+8 = 28. For example, a version 0 box of size 108 with a HeaderSize of 12
            // leaves 108 - 12 - 16 = 80 raw bytes.
            OtherFields = new byte[(int)size - HeaderSize - (Version == 1 ? 28 : 16)];
            stream.Read(OtherFields, OtherFields.Length);
        }

        public override void WriteBody(Mp4Stream stream)
        {
            WriteVersioned(stream, CreationTime);
            WriteVersioned(stream, ModificationTime);
            stream.WriteUInt32(TimeScale);
            WriteVersioned(stream, Duration);
            stream.Write(OtherFields, OtherFields.Length);
        }
    }
}
