/*
 * Holds a descriptor whose payload is one byte, Predefined, which is read from and written to the
 * stream as a single unsigned byte.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4SLConfigDescriptor : Mp4Descriptor
    {
        public byte Predefined { get; private set; }

        public Mp4SLConfigDescriptor(uint headerSize)
            : base(Mp4DescriptorTag.SL_CONFIG, headerSize, 1)
        {
            // Building from scratch fixes the payload at one byte, with the value 0x02.
            Predefined = 0x02;
        }

        public Mp4SLConfigDescriptor(Mp4Stream stream, uint headerSize, uint payloadSize)
            : base(Mp4DescriptorTag.SL_CONFIG, headerSize, payloadSize)
        {
            Predefined = stream.ReadUInt08();
        }

        public override void WriteFields(Mp4Stream stream)
        {
            stream.WriteUInt08(Predefined);
        }
    }
}
