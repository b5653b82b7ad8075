namespace SELTARIX.Core.YouTubeAPIv3
{
    public class PageInfo
    {
    }
}
