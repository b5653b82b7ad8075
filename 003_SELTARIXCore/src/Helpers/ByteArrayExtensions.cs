using System.Text;

namespace SELTARIX.Core.Helpers
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// The bytes as UTF-8 text, up to the first NUL byte if there is one.
        /// </summary>
        public static string BytesToStringConverted(this byte[] bytes)
        {
            int length = System.Array.IndexOf(bytes, (byte)0);
            return Encoding.UTF8.GetString(bytes, 0, length < 0 ? bytes.Length : length);
        }
    }
}
