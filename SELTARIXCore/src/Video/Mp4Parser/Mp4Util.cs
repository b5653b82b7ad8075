/*
 * Big-endian conversions between a uint and four bytes. The write fills the first four bytes of
 * dst. The reads take four bytes at offset, which is zero by default, and throw if fewer than four
 * remain.
 */
using System.Buffers.Binary;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public static class Mp4Util
    {
        public static void BytesFromUInt32BE(byte[] dst, uint value)
        {
            BinaryPrimitives.WriteUInt32BigEndian(dst, value);
        }

        public static uint BytesToUInt32BE(byte[] bytes)
        {
            return BytesToUInt32BE(bytes, 0);
        }

        public static uint BytesToUInt32BE(byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadUInt32BigEndian(new System.ReadOnlySpan<byte>(bytes, offset, 4));
        }
    }
}
