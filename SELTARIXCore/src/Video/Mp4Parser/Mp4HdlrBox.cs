namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// hdlr box; the handler type tells which kind of track its mdia describes.
    /// </summary>
    public class Mp4HdlrBox : Mp4FullBox
    {
        public const uint HANDLER_VIDEO = 0x76696465; // 'vide'
        public const uint HANDLER_SOUND = 0x736F756E; // 'soun'

        public uint PreDefined { get; set; }
        public uint HandlerType { get; set; }
        public byte[] Reserved { get; private set; }

        /// <summary>
        /// The handler's name as read, with its terminating NUL if it had one.
        /// </summary>
        public byte[] Name { get; private set; }

        public Mp4HdlrBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.HDLR, 0, stream)
        {
            PreDefined = stream.ReadUInt32();
            HandlerType = stream.ReadUInt32();
            Reserved = new byte[12];
            stream.Read(Reserved, Reserved.Length);
            // The 20 bytes are pre-defined, handler type and the 12 reserved bytes; the rest is
            // the name. For example, 25 body bytes leave a 5-byte name.
            Name = new byte[(int)size - HEADER_SIZE - 20];
            stream.Read(Name, Name.Length);
        }

        public override void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32(PreDefined);
            stream.WriteUInt32(HandlerType);
            stream.Write(Reserved, Reserved.Length);
            stream.Write(Name, Name.Length);
        }
    }
}
