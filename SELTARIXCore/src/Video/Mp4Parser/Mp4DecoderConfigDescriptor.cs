namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// DecoderConfigDescriptor: object type, stream type, buffer size and bit rates, then the
    /// decoder specific info.
    /// </summary>
    public class Mp4DecoderConfigDescriptor : Mp4Descriptor
    {
        public byte ObjectTypeIndication { get; set; }

        /// <summary>
        /// The 6-bit stream type, the up-stream bit and the reserved bit.
        /// </summary>
        public byte StreamType { get; set; }
        public uint BufferSizeDB { get; set; }
        public uint MaxBitrate { get; set; }
        public uint AverageBitrate { get; set; }

        public Mp4DecoderConfigDescriptor(Mp4Stream stream, uint headerSize, uint payloadSize) :
            base(Mp4DescriptorTag.DECODER_CONFIG, headerSize, payloadSize)
        {
            long payloadEnd = stream.Position + payloadSize;
            ObjectTypeIndication = stream.ReadUInt08();
            StreamType = stream.ReadUInt08();
            BufferSizeDB = (uint)stream.ReadUInt16() << 8 | stream.ReadUInt08();
            MaxBitrate = stream.ReadUInt32();
            AverageBitrate = stream.ReadUInt32();
            ReadSubDescriptors(stream, payloadEnd);
        }

        public override void WriteFields(Mp4Stream stream)
        {
            stream.WriteUInt08(ObjectTypeIndication);
            stream.WriteUInt08(StreamType);
            stream.WriteUInt24(BufferSizeDB);
            stream.WriteUInt32(MaxBitrate);
            stream.WriteUInt32(AverageBitrate);
            WriteSubDescriptors(stream);
        }
    }
}
