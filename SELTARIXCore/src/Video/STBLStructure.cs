/*
 * Holds video and audio table lists with a shared media range, and derives one span covering both
 * tracks; both span properties reread MediaRange on every access.
 */
using System.Collections.Generic;
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video
{
	public class STBLStructure
	{
		public uint LengthInSeconds { get; set; }

		public MediaRange MediaRange { get; set; }

		/// <summary>
		/// Audio counts only when its end is nonzero, and then the smaller start wins. Example:
		/// audio 100–900 and video 40–800 give 40; with an audio end of 0 the result is video's 40
		/// whatever audio's start is.
		/// </summary>
		public ulong InitPositon
		{
			get
			{
				// A null MediaRange yields zero rather than throwing.
				if (MediaRange == null)
				{
					return 0uL;
				}

				ulong position = 0uL;
				if (MediaRange.AudioMediaRange.EndPosition > 0)
				{
					position = ((MediaRange.AudioMediaRange.InitialPosition < MediaRange.VideoMediaRange.InitialPosition)
						? MediaRange.AudioMediaRange.InitialPosition
						: MediaRange.VideoMediaRange.InitialPosition);
				}
				else
				{
					position = MediaRange.VideoMediaRange.InitialPosition;
				}

				return position;
			}
		}

		/// <summary>
		/// Mirrors InitPositon but keeps the larger end: audio 100–900 and video 40–800 give 900,
		/// while an audio end of 0 gives 800.
		/// </summary>
		public ulong EndPosition
		{
			get
			{
				if (MediaRange == null)
				{
					return 0uL;
				}

				ulong position = 0uL;
				if (MediaRange.AudioMediaRange.EndPosition > 0)
				{
					position = ((MediaRange.AudioMediaRange.EndPosition > MediaRange.VideoMediaRange.EndPosition)
						? MediaRange.AudioMediaRange.EndPosition
						: MediaRange.VideoMediaRange.EndPosition);
				}
				else
				{
					position = MediaRange.VideoMediaRange.EndPosition;
				}

				return position;
			}
		}

		public List<Mp4SttsEntry> STTSVideo { get; set; }

		public List<uint> STSSVideo { get; set; }

		public List<Mp4StscEntry> STSCVideo { get; set; }

		public List<uint> STSZVideo { get; set; }

		public List<MediaChunk> STCOVideo { get; set; }

		public List<Mp4SttsEntry> STTSAudio { get; set; }

		public List<Mp4StscEntry> STSCAudio { get; set; }

		public List<uint> STSZAudio { get; set; }

		public List<MediaChunk> STCOAudio { get; set; }

		public List<MediaChunk> AudioSamples { get; set; }

		public List<MediaChunk> VideoFrames { get; set; }

		/// <summary>
		/// Starts every table list empty and both ranges at zero; AudioSamples and VideoFrames stay
		/// null until assigned.
		/// </summary>
		public STBLStructure()
		{
			MediaRange = new MediaRange();
			STTSVideo = new List<Mp4SttsEntry>();
			STSSVideo = new List<uint>();
			STSCVideo = new List<Mp4StscEntry>();
			STSZVideo = new List<uint>();
			STCOVideo = new List<MediaChunk>();
			STTSAudio = new List<Mp4SttsEntry>();
			STSCAudio = new List<Mp4StscEntry>();
			STSZAudio = new List<uint>();
			STCOAudio = new List<MediaChunk>();
		}
	}
}
