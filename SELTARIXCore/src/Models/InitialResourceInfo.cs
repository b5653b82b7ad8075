namespace SELTARIX.Core.Models
{
    public class InitialResourceInfo
    {
    }
}
