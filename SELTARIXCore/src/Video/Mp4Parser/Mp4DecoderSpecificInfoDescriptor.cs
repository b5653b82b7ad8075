/*
 * Keeps a decoder-specific-info descriptor's payload as opaque bytes, read once at construction
 * and written back unchanged by WriteFields.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4DecoderSpecificInfoDescriptor : Mp4Descriptor
    {
        public byte[] Info { get; private set; }

        public Mp4DecoderSpecificInfoDescriptor(Mp4Stream stream, uint headerSize, uint payloadSize) :
            base(Mp4DescriptorTag.DECODER_SPECIFIC_INFO, headerSize, payloadSize)
        {
            // The buffer is sized by the payload length the factory decoded and already checked
            // against the bytes left in the stream.
            Info = new byte[payloadSize];
            stream.Read(Info, (int)payloadSize);
        }

        public override void WriteFields(Mp4Stream stream)
        {
            // An empty payload or a missing buffer writes no body bytes.
            if (PayloadSize != 0 && Info != null) {
                stream.Write(Info, Info.Length);
            }
        }
    }
}
