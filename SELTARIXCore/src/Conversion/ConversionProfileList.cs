/*
 * A list of video conversion profiles with a Title.
 */
using SELTARIX.Core.Models;

namespace SELTARIX.Core.Conversion
{
	public class ConversionProfileList : SerializableList<VideoConversionProfile>
	{
		public string Title { get; set; }
	}
}
