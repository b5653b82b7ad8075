/*
 * Box that records a stream position at construction and reads its body lazily through Data;
 * WriteBody emits no body bytes.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4FreeBox : Mp4Box
    {
        public Mp4Stream Stream { get; set; }
        public long Position { get; set; }

        public byte[] Data {
            get {
                // Size 0 means the box runs to the end of the stream, 1 means the 64-bit LargeSize
                // holds the length, and any other value is the length itself.
                long size = (Size == 0 ? Stream.Length - Position :
                            (Size == 1 ? (long)LargeSize : Size));

                if (size > int.MaxValue) {
                    throw new Mp4Exception("Can't hold so much large data in memory");
                }

                byte[] data = new byte[size - HeaderSize];

                // Reading Data moves the shared stream's position, so callers still parsing the
                // same stream must restore it afterwards.
                Stream.Position = Position;
                Stream.ReadPartial (data, 0, data.Length);

                return data;
            }
        }

        public Mp4FreeBox() : base(BoxHeaderLength, Mp4BoxType.FREE) { }

        public Mp4FreeBox(uint size, ulong largeSize, Mp4Stream stream) :
            base(size, Mp4BoxType.FREE, largeSize)
        {
            Stream = stream;
            Position = stream.Position;
        }

        public override void WriteBody(Mp4Stream stream)
        {
        }
    }
}
