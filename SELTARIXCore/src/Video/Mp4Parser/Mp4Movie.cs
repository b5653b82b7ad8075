/*
 * Wraps a parsed moov box as a movie. It takes the time scale from the first mvhd child and builds
 * one track for each trak child, in child order.
 */
using System.Collections.Generic;
using System.Linq;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4Movie
    {
        public Mp4MoovBox MoovBox { get; private set; }
        public List<Mp4Track> Tracks { get; private set; }

        /// <summary>
        /// Time units a second of the movie (mvhd); 0 without mvhd.
        /// </summary>
        public uint TimeScale { get; private set; }

        public Mp4Movie(Mp4MoovBox moov, Mp4Stream stream)
        {
            MoovBox = moov;
            Mp4MvhdBox mvhd = moov.Children.OfType<Mp4MvhdBox>().FirstOrDefault();
            TimeScale = mvhd == null ? 0 : mvhd.TimeScale;
            // Only direct children of moov are searched, so a trak nested deeper is not found.
            Tracks = moov.Children.OfType<Mp4TrakBox>().Select(trak => new Mp4Track(trak)).ToList();
        }
    }
}
