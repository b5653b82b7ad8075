namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// ObjectDescriptor (OD and MP4_OD tags): 10-bit ID, URL flag, then a URL or the nested
    /// descriptors.
    /// </summary>
    public class Mp4ObjectDescriptor : Mp4Descriptor
    {
        private const ushort FLAG_URL = 0x0020;

        /// <summary>
        /// The ID, the URL flag and the reserved bits as read.
        /// </summary>
        public ushort IdAndFlags { get; set; }
        public byte[] Url { get; private set; }

        public Mp4ObjectDescriptor(Mp4Stream stream, Mp4DescriptorTag tag, uint headerSize, uint payloadSize) :
            base(tag, headerSize, payloadSize)
        {
            long payloadEnd = stream.Position + payloadSize;
            IdAndFlags = stream.ReadUInt16();
            if ((IdAndFlags & FLAG_URL) != 0) {
                Url = new byte[stream.ReadUInt08()];
                stream.Read(Url, Url.Length);
            }
            ReadSubDescriptors(stream, payloadEnd);
        }

        public override void WriteFields(Mp4Stream stream)
        {
            stream.WriteUInt16(IdAndFlags);
            if ((IdAndFlags & FLAG_URL) != 0) {
                stream.WriteUInt08((byte)Url.Length);
                stream.Write(Url, Url.Length);
            }
            WriteSubDescriptors(stream);
        }
    }
}
