namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// A box whose header goes on with a version byte and 24 bits of flags.
    /// </summary>
    public abstract class Mp4FullBox : Mp4Box
    {
        public new const int HEADER_SIZE = 12;

        public uint Version { get; set; }
        public uint Flags { get; set; }

        public override int HeaderSize
        {
            get { return base.HeaderSize + 4; }
        }

        protected Mp4FullBox(uint size, uint type) : base(size, type)
        {
        }

        protected Mp4FullBox(uint size, uint type, ulong largeSize, Mp4Stream stream) :
            base(size, type, largeSize)
        {
            uint versionAndFlags = stream.ReadUInt32();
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
    }
}
