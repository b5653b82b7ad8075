namespace SELTARIX.Core.Models
{
    /// <summary>
    /// A remote resource; InitialPosition and EndPosition bound a byte range of it.
    /// </summary>
    public class ResourceLocation
    {
        public ResourceLocation()
        {
        }

        public ResourceLocation(string url)
        {
            URL = url;
        }

        public string URL { get; set; }

        public int VideoStreamQuality { get; set; }

        public long InitialPosition { get; set; }

        public long EndPosition { get; set; }
    }
}
