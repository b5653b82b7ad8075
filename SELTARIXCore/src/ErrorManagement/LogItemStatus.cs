namespace SELTARIX.Core.ErrorManagement
{
    public enum LogItemStatus
    {
    }
}
