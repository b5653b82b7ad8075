namespace SELTARIX.Core.Conversion
{
    public enum ProfileGroupIcon
    {
        None
    }
}
