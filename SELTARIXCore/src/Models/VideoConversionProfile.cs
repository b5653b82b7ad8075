namespace SELTARIX.Core.Models
{
    public class VideoConversionProfile
    {
        /// <summary>
        /// The target format without a dot, e.g. "mp4"; empty when the profile keeps the format.
        /// </summary>
        public string FileFormat { get; set; }
    }
}
