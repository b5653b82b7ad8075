namespace SELTARIX.Core.Video.Mp4Parser
{
    public enum Mp4DescriptorTag : byte
    {
        /// <summary>
        /// Tag byte values. Any other tag is read as an unknown descriptor.
        /// </summary>
        OD = 0x01,
        ES = 0x03,
        DECODER_CONFIG = 0x04,
        DECODER_SPECIFIC_INFO = 0x05,
        SL_CONFIG = 0x06,
        MP4_OD = 0x11
    }
}
