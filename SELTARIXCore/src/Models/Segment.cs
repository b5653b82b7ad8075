namespace SELTARIX.Core.Models
{
    public class Segment
    {
    }
}
