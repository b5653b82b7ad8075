/*
 * Gathers the media details of a trak box. Inside its first mdia child it finds the first mdhd,
 * hdlr and minf, and the first stbl inside that minf. The time scale comes from mdhd, the type
 * from the hdlr handler type, and the sample table wraps stbl. Any missing box leaves its property
 * at the default: 0, UNKNOWN or null.
 */
using System.Linq;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4Track
    {
        public Mp4TrakBox TrakBox { get; private set; }

        /// <summary>
        /// From the handler of mdia: 'vide' is VIDEO, 'soun' AUDIO, anything else UNKNOWN.
        /// </summary>
        public Mp4TrackType Type { get; private set; }

        /// <summary>
        /// Time units a second of the track's media (mdhd).
        /// </summary>
        public uint MediaTimeScale { get; private set; }

        public Mp4SampleTable SampleTable { get; private set; }

        public Mp4Track(Mp4TrakBox trakBox)
        {
            TrakBox = trakBox;
            Mp4MdiaBox mdia = trakBox.Children.OfType<Mp4MdiaBox>().FirstOrDefault();
            if (mdia == null) {
                // Without mdia, Type stays UNKNOWN, MediaTimeScale stays 0 and SampleTable stays
                // null.
                return;
            }
            Mp4MdhdBox mdhd = mdia.Children.OfType<Mp4MdhdBox>().FirstOrDefault();
            Mp4HdlrBox hdlr = mdia.Children.OfType<Mp4HdlrBox>().FirstOrDefault();
            Mp4MinfBox minf = mdia.Children.OfType<Mp4MinfBox>().FirstOrDefault();
            // A missing minf gives a null stbl instead of throwing.
            Mp4StblBox stbl = minf == null ? null : minf.Children.OfType<Mp4StblBox>().FirstOrDefault();

            MediaTimeScale = mdhd == null ? 0 : mdhd.TimeScale;
            if (hdlr != null && hdlr.HandlerType == Mp4HdlrBox.HANDLER_VIDEO) {
                Type = Mp4TrackType.VIDEO;
            } else if (hdlr != null && hdlr.HandlerType == Mp4HdlrBox.HANDLER_SOUND) {
                Type = Mp4TrackType.AUDIO;
            }
            if (stbl != null) {
                SampleTable = new Mp4BoxSampleTable(stbl);
            }
        }
    }
}
