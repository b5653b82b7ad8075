namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// An ISO BMFF box: 32-bit size, four-character type, and a 64-bit size when Size is 1.
    /// </summary>
    public class Mp4Box
    {
        public const int HEADER_SIZE = 8;
        protected const uint BoxHeaderLength = HEADER_SIZE;

        public virtual uint Size { get; set; }
        public ulong LargeSize { get; set; }
        public uint Type { get; private set; }

        /// <summary>
        /// The box's complete bytes as read (header included); null for a box made in code.
        /// </summary>
        public byte[] RawData { get; set; }

        public virtual int HeaderSize
        {
            get { return (Size == 1) ? HEADER_SIZE + 8 : HEADER_SIZE; }
        }

        public Mp4Box(uint size, uint type) : this(size, type, 0)
        {
        }

        public Mp4Box(uint size, uint type, ulong largeSize)
        {
            Size = size;
            Type = type;
            LargeSize = largeSize;
        }

        public void Write(Mp4Stream stream)
        {
            WriteHeader(stream);
            WriteBody(stream);
        }

        protected virtual void WriteHeader(Mp4Stream stream)
        {
            stream.WriteUInt32(Size);
            stream.WriteUInt32(Type);
            if (Size == 1) {
                stream.WriteUInt64(LargeSize);
            }
        }

        /// <summary>
        /// Writes the payload; by default the payload bytes the box was read with.
        /// </summary>
        public virtual void WriteBody(Mp4Stream stream)
        {
            if (RawData != null) {
                stream.BaseStream.Write(RawData, HeaderSize, RawData.Length - HeaderSize);
            }
        }
    }
}
