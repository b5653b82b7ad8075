namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// ES_Descriptor: stream ID, flags with the optional fields they announce, then the decoder
    /// and SL configuration descriptors.
    /// </summary>
    public class Mp4EsDescriptor : Mp4Descriptor
    {
        private const byte FLAG_STREAM_DEPENDENCE = 0x80;
        private const byte FLAG_URL = 0x40;
        private const byte FLAG_OCR_STREAM = 0x20;

        public ushort EsId { get; set; }

        /// <summary>
        /// The three flags and the 5-bit stream priority.
        /// </summary>
        public byte Flags { get; set; }
        public ushort DependsOn { get; set; }
        public byte[] Url { get; private set; }
        public ushort OcrEsId { get; set; }

        public Mp4EsDescriptor(Mp4Stream stream, uint headerSize, uint payloadSize) :
            base(Mp4DescriptorTag.ES, headerSize, payloadSize)
        {
            // Fixed at the start of the payload so the sub-descriptors stop at its end, however
            // many optional fields were present.
            long payloadEnd = stream.Position + payloadSize;
            EsId = stream.ReadUInt16();
            Flags = stream.ReadUInt08();
            // Optional fields follow in flag order: dependsOn, URL, OCR ID. Each is present only
            // when its flag is set, and WriteFields tests the same flags.
            if ((Flags & FLAG_STREAM_DEPENDENCE) != 0) {
                DependsOn = stream.ReadUInt16();
            }
            if ((Flags & FLAG_URL) != 0) {
                // The URL is a length byte followed by that many bytes, so it holds at most 255.
                Url = new byte[stream.ReadUInt08()];
                stream.Read(Url, Url.Length);
            }
            if ((Flags & FLAG_OCR_STREAM) != 0) {
                OcrEsId = stream.ReadUInt16();
            }
            ReadSubDescriptors(stream, payloadEnd);
        }

        public override void WriteFields(Mp4Stream stream)
        {
            stream.WriteUInt16(EsId);
            stream.WriteUInt08(Flags);
            if ((Flags & FLAG_STREAM_DEPENDENCE) != 0) {
                stream.WriteUInt16(DependsOn);
            }
            if ((Flags & FLAG_URL) != 0) {
                // Needs Url, which is filled only when FLAG_URL was set at parse time.
                stream.WriteUInt08((byte)Url.Length);
                stream.Write(Url, Url.Length);
            }
            if ((Flags & FLAG_OCR_STREAM) != 0) {
                stream.WriteUInt16(OcrEsId);
            }
            WriteSubDescriptors(stream);
        }
    }
}
