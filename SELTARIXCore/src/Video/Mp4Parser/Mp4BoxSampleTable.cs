using System.Linq;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// The sample tables of a track as the boxes of its stbl.
    /// </summary>
    public class Mp4BoxSampleTable : Mp4SampleTable
    {
        private readonly Mp4StsdBox _stsd;

        public Mp4SttsBox SttsAtom { get; private set; }
        public Mp4StssBox StssAtom { get; private set; }
        public Mp4StscBox StscAtom { get; private set; }
        public Mp4StszBox StszAtom { get; private set; }
        public Mp4StcoBox StcoAtom { get; private set; }

        public override int SampleDescriptionCount
        {
            get { return _stsd == null ? 0 : _stsd.Entries.Count; }
        }

        /// <summary>
        /// Takes the boxes of stbl; a missing stss (every sample a sync sample) gives an empty one.
        /// Fills each stsc entry's ChunkCount from the next entry's first chunk or the chunk count.
        /// </summary>
        public Mp4BoxSampleTable(Mp4StblBox stbl)
        {
            _stsd = stbl.Children.OfType<Mp4StsdBox>().FirstOrDefault();
            SttsAtom = stbl.Children.OfType<Mp4SttsBox>().FirstOrDefault();
            StssAtom = stbl.Children.OfType<Mp4StssBox>().FirstOrDefault() ?? new Mp4StssBox();
            StscAtom = stbl.Children.OfType<Mp4StscBox>().FirstOrDefault();
            StszAtom = stbl.Children.OfType<Mp4StszBox>().FirstOrDefault();
            StcoAtom = stbl.Children.OfType<Mp4StcoBox>().FirstOrDefault();

            if (StscAtom != null && StcoAtom != null) {
                for (int i = 0; i < StscAtom.Entries.Count; i++) {
                    uint nextFirstChunk = (i + 1 < StscAtom.Entries.Count) ?
                        StscAtom.Entries[i + 1].FirstChunk : (uint)StcoAtom.Entries.Count + 1;
                    StscAtom.Entries[i].ChunkCount = nextFirstChunk - StscAtom.Entries[i].FirstChunk;
                }
            }
        }

        public override Mp4SampleEntry GetSampleDescription(int index)
        {
            return _stsd == null ? null : _stsd.GetSampleEntry(index);
        }
    }
}
