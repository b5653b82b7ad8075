namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// An entry of stsd (avc1, mp4a, ...), kept as read and written back unchanged.
    /// </summary>
    public class Mp4SampleEntry : Mp4UnknownBox
    {
        public Mp4SampleEntry(uint size, uint type, ulong largeSize, Mp4Stream stream) :
            base(size, type, largeSize, stream)
        {
        }
    }
}
