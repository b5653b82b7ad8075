/*
 * Groups one burn's settings: device, disc title, eject flag, source folder, image file.
 */
namespace SELTARIX.Core.DVDBurning
{
	public class BurningParameters
	{
		public BurningDevice Device { get; set; }

		public string DiscTitle { get; set; }
		public bool EjectAtEnd { get; set; }

		public string SourceFolder { get; set; }
		public string ImageFile { get; set; }
	}
}
