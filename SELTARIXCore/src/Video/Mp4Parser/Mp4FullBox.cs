namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// A box whose header goes on with a version byte and 24 bits of flags.
    /// </summary>
    public abstract class Mp4FullBox : Mp4Box
    {
        /// <summary>
        /// Hides Mp4Box.HEADER_SIZE. Full-box classes that name HEADER_SIZE get 12: the 8-byte
        /// header plus version and flags.
        /// </summary>
        public new const int HEADER_SIZE = 12;

        public uint Version { get; set; }
        public uint Flags { get; set; }

        public override int HeaderSize
        {
            // Adds the 4 bytes of version and flags, giving 12, or 20 with a large size.
            get { return base.HeaderSize + 4; }
        }

        protected Mp4FullBox(uint size, uint type) : base(size, type)
        {
        }

        protected Mp4FullBox(uint size, uint type, ulong largeSize, Mp4Stream stream) :
            base(size, type, largeSize)
        {
            uint versionAndFlags = stream.ReadUInt32();
            // The top byte is the version and the low 24 bits are the flags. 0x01000003 gives
            // version 1, flags 3.
            Version = versionAndFlags >> 24;
            Flags = versionAndFlags & 0xFFFFFF;
        }

        protected Mp4FullBox(uint size, uint type, ulong largeSize, uint version, uint flags) :
            base(size, type, largeSize)
        {
            Version = version;
            Flags = flags;
        }

        protected override void WriteHeader(Mp4Stream stream)
        {
            base.WriteHeader(stream);
            stream.WriteUInt08((byte)Version);
            stream.WriteUInt24(Flags);
        }

        /// <summary>
        /// Reads a field of 64 bits in version 1 and 32 bits in version 0.
        /// </summary>
        protected ulong ReadVersioned(Mp4Stream stream)
        {
            // Only version 1 reads 64 bits. Every other version reads 32.
            return Version == 1 ? stream.ReadUInt64() : stream.ReadUInt32();
        }

        protected void WriteVersioned(Mp4Stream stream, ulong value)
        {
            if (Version == 1) {
                stream.WriteUInt64(value);
            } else {
                stream.WriteUInt32((uint)value);
            }
        }
    }
}
