namespace SELTARIX.Core.Tasks
{
    public class DownloadTask : Task
    {
    }
}
