using System.IO;

namespace SELTARIX.Core.Common.NativeImplementation
{
    /// <summary>
    /// File operations on the local disk.
    /// </summary>
    public static class FileAccess
    {
        public static long GetFileSize(string path)
        {
            return new FileInfo(path).Length;
        }

        public static void DeleteFile(string path)
        {
            File.Delete(path);
        }

        /// <summary>
        /// create: a new, empty file open for writing; otherwise the existing file open for reading.
        /// </summary>
        public static Stream GetFileStream(string path, bool create)
        {
            return create ? File.Create(path) : File.OpenRead(path);
        }
    }
}
