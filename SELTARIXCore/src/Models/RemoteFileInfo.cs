namespace SELTARIX.Core.Models
{
    public class RemoteFileInfo
    {
        /// <summary>
        /// The size of the whole remote file in bytes.
        /// </summary>
        public long FileSize { get; set; }
    }
}
