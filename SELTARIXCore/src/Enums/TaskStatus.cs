namespace SELTARIX.Core.Enums
{
    public enum TaskStatus
    {
        NeedToPrepare,
        Downloading,
        Ended,
        EndedWithError,
        Canceled
    }
}
