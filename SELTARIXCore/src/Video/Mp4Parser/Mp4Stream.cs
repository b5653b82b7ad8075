using System;
using System.Buffers.Binary;
using System.IO;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// Big-endian reads and writes on a stream. Writes go straight to the base stream, unbuffered.
    /// </summary>
    public class Mp4Stream
    {
        private readonly byte[] _buffer = new byte[8];

        public Stream BaseStream { get; private set; }

        public long Position
        {
            get { return BaseStream.Position; }
            set { BaseStream.Position = value; }
        }

        public long Length
        {
            get { return BaseStream.Length; }
        }

        public Mp4Stream(Stream stream)
        {
            BaseStream = stream;
        }

        public void Seek(long position)
        {
            BaseStream.Position = position;
        }

        public void Close()
        {
            BaseStream.Close();
        }

        /// <summary>
        /// Reads exactly count bytes into the start of buffer; throws at the end of the stream.
        /// </summary>
        public void Read(byte[] buffer, int count)
        {
            BaseStream.ReadExactly(buffer, 0, count);
        }

        /// <summary>
        /// Reads up to count bytes into buffer at offset and returns how many were read.
        /// </summary>
        public int ReadPartial(byte[] buffer, int offset, int count)
        {
            return BaseStream.Read(buffer, offset, count);
        }

        public byte ReadUInt08()
        {
            BaseStream.ReadExactly(_buffer, 0, 1);
            return _buffer[0];
        }

        public ushort ReadUInt16()
        {
            BaseStream.ReadExactly(_buffer, 0, 2);
            return BinaryPrimitives.ReadUInt16BigEndian(_buffer);
        }

        public short ReadInt16()
        {
            return (short)ReadUInt16();
        }

        public uint ReadUInt32()
        {
            BaseStream.ReadExactly(_buffer, 0, 4);
            return BinaryPrimitives.ReadUInt32BigEndian(_buffer);
        }

        public int ReadInt32()
        {
            return (int)ReadUInt32();
        }

        public ulong ReadUInt64()
        {
            BaseStream.ReadExactly(_buffer, 0, 8);
            return BinaryPrimitives.ReadUInt64BigEndian(_buffer);
        }

        public long ReadInt64()
        {
            return (long)ReadUInt64();
        }

        /// <summary>
        /// Copies count bytes from the current position of this stream to target.
        /// </summary>
        public void CopyTo(Mp4Stream target, int count)
        {
            byte[] data = new byte[count];
            Read(data, count);
            target.Write(data, count);
        }

        /// <summary>
        /// Writes the first count bytes of buffer; a count past its end writes zeros for the rest
        /// (the URL boxes write their text's terminating NUL so).
        /// </summary>
        public void Write(byte[] buffer, int count)
        {
            int length = Math.Min(count, buffer.Length);
            BaseStream.Write(buffer, 0, length);
            BaseStream.Write(new byte[count - length], 0, count - length);
        }

        public void WriteUInt08(byte value)
        {
            BaseStream.WriteByte(value);
        }

        public void WriteUInt16(ushort value)
        {
            BinaryPrimitives.WriteUInt16BigEndian(_buffer, value);
            BaseStream.Write(_buffer, 0, 2);
        }

        public void WriteInt16(short value)
        {
            WriteUInt16((ushort)value);
        }

        public void WriteUInt24(uint value)
        {
            BinaryPrimitives.WriteUInt32BigEndian(_buffer, value);
            BaseStream.Write(_buffer, 1, 3);
        }

        public void WriteUInt32(uint value)
        {
            BinaryPrimitives.WriteUInt32BigEndian(_buffer, value);
            BaseStream.Write(_buffer, 0, 4);
        }

        public void WriteUInt64(ulong value)
        {
            BinaryPrimitives.WriteUInt64BigEndian(_buffer, value);
            BaseStream.Write(_buffer, 0, 8);
        }
    }
}
