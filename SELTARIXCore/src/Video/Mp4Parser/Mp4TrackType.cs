/*
 * Track kinds; UNKNOWN is first, so it is the default that Mp4Track keeps when no handler matches.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public enum Mp4TrackType
    {
        UNKNOWN,
        VIDEO,
        AUDIO
    }
}
