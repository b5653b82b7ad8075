using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// An MPEG-4 descriptor: a tag byte, the payload size in 7-bit groups, then the fields.
    /// </summary>
    public abstract class Mp4Descriptor
    {
        public Mp4DescriptorTag Tag { get; private set; }

        /// <summary>
        /// The tag byte and the size bytes: 2 to 5.
        /// </summary>
        public uint HeaderSize { get; private set; }
        public uint PayloadSize { get; private set; }

        /// <summary>
        /// The descriptors nested after the fields (none for most tags).
        /// </summary>
        public List<Mp4Descriptor> SubDescriptors { get; private set; }

        protected Mp4Descriptor(Mp4DescriptorTag tag, uint headerSize, uint payloadSize)
        {
            Tag = tag;
            HeaderSize = headerSize;
            PayloadSize = payloadSize;
            SubDescriptors = new List<Mp4Descriptor>();
        }

        /// <summary>
        /// Writes the tag, the payload size in as many bytes as it was read with, and the fields.
        /// </summary>
        public void Write(Mp4Stream stream)
        {
            stream.WriteUInt08((byte)Tag);
            for (int i = (int)HeaderSize - 2; i >= 0; i--) {
                byte sizeByte = (byte)((PayloadSize >> (7 * i)) & 0x7F);
                stream.WriteUInt08((byte)(i > 0 ? sizeByte | 0x80 : sizeByte));
            }
            WriteFields(stream);
        }

        public abstract void WriteFields(Mp4Stream stream);

        /// <summary>
        /// Reads descriptors from the stream's position up to the payload's end.
        /// </summary>
        protected void ReadSubDescriptors(Mp4Stream stream, long payloadEnd)
        {
            Mp4DescriptorFactory factory = new Mp4DescriptorFactory();
            while (payloadEnd - stream.Position >= 2) {
                SubDescriptors.Add(factory.Read(stream));
            }
        }

        protected void WriteSubDescriptors(Mp4Stream stream)
        {
            foreach (Mp4Descriptor descriptor in SubDescriptors) {
                descriptor.Write(stream);
            }
        }
    }
}
