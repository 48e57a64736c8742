using System;
using System.IO;
using System.Text;

namespace Mars.Core
{
    /// <summary>
    /// Writes what PacketReader reads, in the same little-endian layout.
    /// </summary>
    public class PacketWriter
    {
        private MemoryStream _stream = new MemoryStream();

        public PacketWriter()
        {
        }

        public byte[] ToArray()
        {
            return _stream.ToArray();
        }

        public void WriteBool(bool value)
        {
            WriteUint8((byte)(value ? 1 : 0));
        }

        public void WriteInt8(int value)
        {
            WriteUint8((byte)value);
        }

        public void WriteInt16(short value)
        {
            WriteUint16((ushort)value);
        }

        public void WriteInt32(int value)
        {
            WriteUint32((uint)value);
        }

        public void WriteInt64(long value)
        {
            WriteUint64((ulong)value);
        }

        public void WriteUint8(byte value)
        {
            _stream.WriteByte(value);
        }

        public void WriteUint16(ushort value)
        {
            WriteLittleEndian(value, 2);
        }

        public void WriteUint32(uint value)
        {
            WriteLittleEndian(value, 4);
        }

        public void WriteUint64(ulong value)
        {
            WriteLittleEndian(value, 8);
        }

        public void WriteDouble(double value)
        {
            WriteUint64((ulong)BitConverter.DoubleToInt64Bits(value));
        }

        public void WriteBuffer(byte[] value)
        {
            _stream.Write(value, 0, value.Length);
        }

        public void WriteString(string value)
        {
            WritePrefixed(value, 1);
        }

        public void WriteString2(string value)
        {
            WritePrefixed(value, 2);
        }

        public void WriteString4(string value)
        {
            WritePrefixed(value, 4);
        }

        public void WriteVarLenString(string value)
        {
            WriteVarLenBuffer(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        public void WriteVarLenBuffer(byte[] value)
        {
            WriteVarLenUint32((uint)value.Length);
            WriteBuffer(value);
        }

        public void WriteVarLenUint32(uint value)
        {
            WriteVarLenUint64(value);
        }

        /// <summary>
        /// The top two bits of the first byte give the width (00: 1, 01: 2, 10: 4, 11: 8 bytes), its
        /// other six bits the lowest bits of the value, and the next bytes the bits above them,
        /// little-endian. Values of 2^62 and above do not fit.
        /// </summary>
        public void WriteVarLenUint64(ulong value)
        {
            if (value < 1UL << 6)
            {
                WriteUint8((byte)value);
                return;
            }
            if (value >= 1UL << 62)
                throw new ArgumentOutOfRangeException("value");
            int width = value < 1UL << 14 ? 2 : value < 1UL << 30 ? 4 : 8;
            byte tag = (byte)(width == 2 ? 0x40 : width == 4 ? 0x80 : 0xc0);
            WriteUint8((byte)(tag | (value & 0x3f)));
            WriteLittleEndian(value >> 6, width - 1);
        }

        /// <summary>
        /// A negative value is written as its 32-bit pattern, which ReadVarLenInt32 truncates back.
        /// </summary>
        public void WriteVarLenInt32(int value)
        {
            WriteVarLenUint64((uint)value);
        }

        public void WriteVarLenInt64(long value)
        {
            WriteVarLenUint64((ulong)value);
        }

        /// <summary>
        /// The self-describing form of PacketReader.ReadDbase(): a count, then per field a
        /// "type:name" string and its value. That form knows only int ("number") and string, so
        /// fields of other types are left out.
        /// </summary>
        public void WriteDbase(Dbase value)
        {
            int count = 0;
            if (value != null)
            {
                foreach (var kv in value)
                {
                    if (kv.Value is int || kv.Value is string)
                        count++;
                }
            }
            WriteVarLenUint32((uint)count);
            if (count == 0)
                return;
            foreach (var kv in value)
            {
                if (kv.Value is int)
                {
                    WriteString("number:" + kv.Key);
                    WriteInt32((int)kv.Value);
                }
                else if (kv.Value is string)
                {
                    WriteString("string:" + kv.Key);
                    WriteString((string)kv.Value);
                }
            }
        }

        private void WritePrefixed(string value, int prefix)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            if (prefix < 4 && bytes.Length >> (8 * prefix) != 0)
                throw new ArgumentException("string too long for its length prefix", "value");
            WriteLittleEndian((ulong)bytes.Length, prefix);
            WriteBuffer(bytes);
        }

        private void WriteLittleEndian(ulong value, int count)
        {
            for (int i = 0; i < count; i++)
                _stream.WriteByte((byte)(value >> (8 * i)));
        }
    }
}
