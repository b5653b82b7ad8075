namespace SELTARIX.Core.Models
{
    public class VideoMetaData
    {
    }
}
