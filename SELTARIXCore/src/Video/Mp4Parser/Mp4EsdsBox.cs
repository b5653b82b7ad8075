/*
 * Reads a single descriptor after the full-box header and keeps it only if it is an ES descriptor;
 * WriteBody writes that descriptor back.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4EsdsBox : Mp4FullBox
    {
        public Mp4EsDescriptor EsDescriptor { get; private set; }

        public Mp4EsdsBox(uint size, Mp4Stream stream)
            : base(size, Mp4BoxType.ESDS, 0, stream)
        {
            Mp4DescriptorFactory descriptorFactory = new Mp4DescriptorFactory();
            Mp4Descriptor descriptor = descriptorFactory.Read(stream);
            // Any other descriptor type, or null from an empty payload, leaves EsDescriptor null,
            // so nothing is written.
            EsDescriptor = descriptor as Mp4EsDescriptor;
        }

        public override void WriteBody(Mp4Stream stream)
        {
            if (EsDescriptor != null) {
                EsDescriptor.Write(stream);
            }
        }
    }
}
