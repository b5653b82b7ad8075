/*
 * Reads the top-level boxes of a stream in order into Boxes, turning the moov box into a Movie and
 * keeping the ftyp box. Reading stops where the factory yields no box or throws, or right after
 * moov when moovOnly is set. The Mp4Movie constructor instead wraps an existing movie and has no
 * boxes.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4File
    {
        public List<Mp4Box> Boxes { get; private set; }
        public Mp4Movie Movie { get; private set; }
        public Mp4FtypBox FileType { get; private set; }
        public bool MoovIsBeforeMdat { get; private set; }
        public uint FirstSecond { get; set; }
        public uint SecondsOffset { get; set;}
        public long FileSize { get; set; }
        public byte[] RawData { get; set; }

        public Mp4File(Mp4Movie movie)
        {
            Movie = movie;
            MoovIsBeforeMdat = true;
            Boxes = new List<Mp4Box>();
        }

        public Mp4File(Mp4Stream stream, Mp4BoxFactory factory, bool moovOnly)
        {
            Boxes = new List<Mp4Box>();

            // The loop runs while this flag is true; it is cleared by a failed read, or by moov
            // when moovOnly is true.
            bool done = true;
            while (done) {
                long start = stream.Position;

                Mp4Box box = null;
                try {
                    box = factory.Read (stream);
                }
                catch {}

                if (box != null) {
                    Boxes.Add (box);
                    if (box.Type == Mp4BoxType.MOOV) {
                        Movie = new Mp4Movie ((Mp4MoovBox)box, stream);
                        done &= !moovOnly;
                    } else if (box.Type == Mp4BoxType.FTYP) {
                        FileType = (Mp4FtypBox)box;
                    } else if (box.Type == Mp4BoxType.MDAT && Movie == null) {
                        MoovIsBeforeMdat = false;
                    }
                } else {
                    done = false;
                }
            }
        }

        public Mp4File(Mp4Stream stream, Mp4BoxFactory factory) :
            this(stream, factory, false)
        {}

        public Mp4File(Mp4Stream stream) :
            this(stream, new Mp4BoxFactory(), false)
        {}
    }
}
