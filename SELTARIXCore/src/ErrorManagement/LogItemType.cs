namespace SELTARIX.Core.ErrorManagement
{
    public enum LogItemType
    {
    }
}
