/*
 * Groups a video and an audio byte range, each tagged with its track type when constructed.
 */
using SELTARIX.Core.Video.Mp4Parser;

namespace SELTARIX.Core.Video
{
	public class MediaRange
	{
		public BinaryRange VideoMediaRange { get; set; }

		public BinaryRange AudioMediaRange { get; set; }

		public MediaRange()
		{
			VideoMediaRange = new BinaryRange
			{
				TrackType = Mp4TrackType.VIDEO
			};
			AudioMediaRange = new BinaryRange
			{
				TrackType = Mp4TrackType.AUDIO
			};
		}
	}

	/// <summary>
	/// Start and end positions are unsigned 64-bit values and stay zero until assigned.
	/// </summary>
	public class BinaryRange
	{
		public Mp4TrackType TrackType { get; set; }

		public ulong InitialPosition { get; set; }

		public ulong EndPosition { get; set; }
	}
}
