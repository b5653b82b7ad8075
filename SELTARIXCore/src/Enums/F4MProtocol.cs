namespace SELTARIX.Core.Enums
{
    public enum F4MProtocol
    {
        Undefined,
        HDS,
        M3U8
    }
}
