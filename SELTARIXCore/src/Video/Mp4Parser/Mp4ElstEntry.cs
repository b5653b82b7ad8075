/*
 * One edit entry. Its fields are 64-bit, so version 0 records from Mp4ElstBox widen into them and
 * a negative media time keeps its sign.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4ElstEntry
    {
        public ulong SegmentDuration { get; set; }
        public long MediaTime { get; set; }
        public short MediaRate { get; set; }

        public Mp4ElstEntry (ulong segmentDuration, long mediaTime, short mediaRate)
        {
            SegmentDuration = segmentDuration;
            MediaTime = mediaTime;
            MediaRate = mediaRate;
        }
    }
}
