/*
 * Reads one MPEG-4 descriptor at the stream's position: a tag byte, a variable-length size, then a
 * payload handed to the subclass chosen by tag. Unrecognised tags become Mp4UnknownDescriptor.
 * After construction the stream is moved to the end of the declared payload, whatever the subclass
 * consumed.
 */
using System;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4DescriptorFactory
    {
        public Mp4Descriptor Read(Mp4Stream stream)
        {
            // With no bytes left it returns null, which Mp4EsdsBox turns into a null EsDescriptor.
            if (stream.Length - stream.Position == 0) {
                return null;
            }
            long position = stream.Position;
            Mp4DescriptorTag tag = (Mp4DescriptorTag)stream.ReadUInt08();
            uint payloadSize = 0u;
            uint headerSize = 1u;
            // The size takes one to four bytes of seven bits each, with the high bit meaning more
            // bytes follow; headerSize counts the tag plus these bytes. Example: 0x81 0x10 gives
            // (1<<7)+16 = 144 and headerSize 3.
            for (uint remaining = 4u; remaining != 0; remaining -= 1u) {
                headerSize += 1u;
                uint value = stream.ReadUInt08();
                payloadSize = (payloadSize << 7) + (value & 127);
                if ((value & 128) == 0) {
                    break;
                }
            }
            // A payload longer than the remaining bytes is rejected before any subclass reads it.
            if (payloadSize > stream.Length - stream.Position) {
                throw new Exception("INVALID_FORMAT");
            }
            Mp4Descriptor descriptor = null;
            switch (tag) {
                case Mp4DescriptorTag.ES:
                    descriptor = new Mp4EsDescriptor(stream, headerSize, payloadSize);
                    break;
                case Mp4DescriptorTag.DECODER_CONFIG:
                    descriptor = new Mp4DecoderConfigDescriptor(stream, headerSize, payloadSize);
                    break;
                case Mp4DescriptorTag.DECODER_SPECIFIC_INFO:
                    descriptor = new Mp4DecoderSpecificInfoDescriptor(stream, headerSize, payloadSize);
                    break;
                case Mp4DescriptorTag.SL_CONFIG:
                    // Only a one-byte SL config payload is accepted.
                    if (payloadSize != 1) {
                        throw new Exception("INVALID_FORMAT");
                    }
                    descriptor = new Mp4SLConfigDescriptor(stream, headerSize, payloadSize);
                    break;
                case Mp4DescriptorTag.OD:
                case Mp4DescriptorTag.MP4_OD:
                    descriptor = new Mp4ObjectDescriptor(stream, tag, headerSize, payloadSize);
                    break;
                default:
                    descriptor = new Mp4UnknownDescriptor(stream, tag, headerSize, payloadSize);
                    break;
            }
            stream.Seek(position + headerSize + payloadSize);
            return descriptor;
        }
    }
}
