/*
 * Keeps a descriptor with an unhandled tag as raw bytes. The constructor reads exactly payloadSize
 * bytes, and WriteFields writes them back unchanged, so the payload round-trips as read.
 */
using System;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4UnknownDescriptor : Mp4Descriptor
    {
        public Mp4UnknownDescriptor(
            Mp4Stream stream,
            Mp4DescriptorTag tag,
            UInt32 headerSize,
            UInt32 payloadSize)
            : base(tag, headerSize, payloadSize)
        {
            Data = new Byte[payloadSize];
            stream.Read(Data, (Int32)payloadSize);
        }

        public Byte[] Data { get; private set; }

        public override void WriteFields(Mp4Stream stream)
        {
            stream.Write(Data, Data.Length);
        }
    }
}
