namespace SELTARIX.Core.ErrorManagement
{
    public enum TaskEventType
    {
    }
}
